/// <summary>
/// A callback that takes one value of any type and returns nothing.
/// </summary>
public delegate void GenericCallback<T>(T value);
