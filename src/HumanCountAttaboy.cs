/*
 * When enabled, this shows the per-room human award as localized text, using the singular key only
 * for exactly one and "{0} Humans" as the fallback.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class HumanCountAttaboy : MonoBehaviour
{
    void OnEnable ()
    {
        int award = InvestorManager.Instance.humansAwardedPerRoom;   
        string key = award == 1 ? "Human_Count_Single" : "Human_Count_Plural";
        string format = LocalizationManager.Instance.GetLocalizedText(key, "{0} Humans");
        Text text = GetComponent<Text>();
        text.text = string.Format(format, award);
    }
}
