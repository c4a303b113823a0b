/*
 * Title, description and upgrade text shared by shop entries and their UI.
 */
namespace BeachRush
{
    public interface IShopItem
    {
        string Title { get; set; }
        string Description { get; set; }
        string UpgradeString { get; set; }
    }
}
