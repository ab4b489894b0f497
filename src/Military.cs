/// <summary>
/// role on the tank; only the driver steers it
/// </summary>
public enum Military
{
    driver,
    gunner
}
