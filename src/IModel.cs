/// <summary>
/// A part of the save data, stored under its own key by Models.
/// </summary>
public interface IModel
{
    string GetSaveKey();

    void OnInitialize();

    object OnSave();

    void OnLoad(object source);
}
