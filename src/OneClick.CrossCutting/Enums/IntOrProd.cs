namespace OneClick.CrossCutting.Enums;

/// <summary>
/// The backend environment: integration or production.
/// </summary>
public enum IntOrProd
{
    Int,
    Prod
}
