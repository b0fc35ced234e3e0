/// <summary>
/// A message and the callback that receives the bool answer to it.
/// </summary>
public class Dialog {

	public string content;
	public GenericCallback<bool> callback;
}
