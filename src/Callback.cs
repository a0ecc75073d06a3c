/// <summary>Callbacks with one to three arguments (a download's url and bytes, a timer and its extra object, ...).</summary>
public delegate void Callback<T>(T arg1);

public delegate void Callback<T1, T2>(T1 arg1, T2 arg2);

public delegate void Callback<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
