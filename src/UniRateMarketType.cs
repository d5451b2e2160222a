/// <summary>
/// Store the app is rated on: Google Play or the Amazon Appstore.
/// </summary>
public enum UniRateMarketType
{
    GooglePlay,
    AmazonAppstore
}
