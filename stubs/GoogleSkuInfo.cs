// Stand-in for the Google Play billing plugin's product record.
public class GoogleSkuInfo
{
}
