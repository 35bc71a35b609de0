/// <summary>
/// Parameterless delegate returning a value of the generic result type.
/// </summary>
public delegate TResult UEasyFunc<TResult>();
