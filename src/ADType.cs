/// <summary>
/// The value ADs.Init takes and hands on to ADs_Iron.Init.
/// </summary>
public enum ADType
{
    All,
    Rewarded,
    Interstitial,
    Banner
}
