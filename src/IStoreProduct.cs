/// <summary>
/// A product of an IStore, as the store describes it.
/// </summary>
public interface IStoreProduct
{
    string id { get; }

    string title { get; }

    string description { get; }

    string price { get; }

    void Buy();
}
