/*
 * Contract for a purchasable list item, with topic, upgrade and cash types, reward, price and
 * purchased state, and methods to reset it and load or save it through string-keyed dictionaries.
 */
using System.Collections.Generic;
using System.Security.Policy;

public interface IListItem
{
    string ObjectId { get; set; }
    string ItemName { get; set; }
    ClickerConstants.TopicType ItemTopic { get; set; }
    ClickerConstants.UpgradeType UpgradeType { get; set; }
    ClickerConstants.CashType CashType { get; set; }
    double Reward { get; set; }
    double Price { get; set; }
    bool IsPurchased { get; set; }
    void SetData(Dictionary<string, object> gameData);
    void ResetData();
    /// <summary>
    /// Takes the target dictionary as a parameter instead of returning one.
    /// </summary>
    void ToDictionary(Dictionary<string, object> data);
    void FromDictionary(Dictionary<string, object> data);
}
