/// <summary>
/// Callback that takes a single string argument and returns nothing.
/// </summary>
public delegate void callFun(string index);
