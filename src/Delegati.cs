/// <summary>
/// Declares an empty class plus two parameterless void delegate types.
/// </summary>
internal class Delegati
{
}

public delegate void delegatoSocial();
public delegate void delegatoAcquisto();
