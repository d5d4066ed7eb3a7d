namespace Welririx.CDR
{
    /// <summary>The product families of the permitting application.</summary>
    public enum CDRProductFamily
    {
        TradeLicense
    }
}
