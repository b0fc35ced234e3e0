using UnityEngine;

public class CamAspectRatioAdjust : MonoBehaviour {
    //화면 특정비율 이상일때 카메라 보정 시켜줌
    //화면 비율 제어용 카메라 스크립트.
    public enum orientationType { vertical, horizontal }

    static bool init, needFix;
    static float fixRate = 1;

    public orientationType orientation;

    /// <summary>
    /// These values are static, so the first camera to run Start decides the ratio, and its
    /// orientation, for every later camera.
    /// </summary>
    static void initialize(orientationType orient)
    {
        float ratio = (float)Screen.width / (float)Screen.height;	//가로/세로 비율.
        if (orient == orientationType.horizontal) ratio = 1 / ratio;	//가로 전용 게임이면 비율 뒤집기.

        if (ratio > 0.563f)	//screen length limit.
        {
            needFix = true;
            // For example, a 1536x2048 portrait screen gives 0.75, so fixRate is 0.75 / 0.5625 ≈
            // 1.33. A 9:16 screen stays unchanged.
            fixRate = ratio / 0.5625f;	//세로/가로 비율 보정값.
        }
        init = true;
    }

    void Start()
    {
        if (init == false) initialize(orientation);

        if (needFix == true) transform.localPosition *= fixRate;	//보정값에 맞춰서 카메라 축소.
    }
}
