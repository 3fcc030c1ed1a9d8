/// <summary>
/// Greeting kinds; their order gives the digit key, 1 to 3, for each.
/// </summary>
public enum TiposDeSaludo {Apreton, Choque, Reverencia}
