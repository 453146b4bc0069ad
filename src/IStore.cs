/// <summary>
/// An in-app store: its products once it is ready.
/// </summary>
public interface IStore
{
    bool ready { get; }

    IStoreProduct GetProduct(string id);

    void RefreshProducts();
}
