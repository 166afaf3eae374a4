// Stand-in for the iOS StoreKit plugin's product record.
public class StoreKitProduct
{
}
