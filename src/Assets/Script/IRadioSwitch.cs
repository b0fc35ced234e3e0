/// <summary>
/// A panel that switches between sub-panels chosen by an integer index.
/// </summary>
public interface IRadioSwitch {

	void SetPanel(int idx);
}
