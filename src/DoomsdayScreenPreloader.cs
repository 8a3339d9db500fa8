/*
 * When the object wakes, this finds the "Investors" popup in the sibling PopupManager. If that
 * popup exists, every apocalypse template from its DoomsdayScreenController is queued into a newly
 * added Preloader, and then loading starts.
 */
using UnityEngine;

[RequireComponent (typeof(PopupManager))]
public class DoomsdayScreenPreloader : MonoBehaviour {

    private void Awake() {
        Popup popup = this.GetComponent<PopupManager>().Get("Investors");
        if (popup != null) {
            Preloader preloader = this.gameObject.AddComponent<Preloader>();
            DoomsdayScreenController doomsdayScreenController = popup.GetComponent<DoomsdayScreenController>();
            for (int i = 0; i < doomsdayScreenController.ApocalypseTemplates.Length; i++) {
                preloader.Add(doomsdayScreenController.ApocalypseTemplates[i].Template);
            }
            // Load is called only after the loop has queued every template.
            preloader.Load();
        }
    }
}
