using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Not the most sensible MonoBehaviour, but is mainly a wrapper for CreditsData right now.
[RequireComponent(typeof(ScrollRect))]
public class Credits : MonoBehaviour {

	// Inspector variables
	public float ScrollSpeed;
	public bool Localize;
	/// <summary>
	/// When set, the list rewinds to the top each time it is enabled.
	/// </summary>
	public bool ResetOnEnable;

	// Data
    ScrollRect m_scroll;

	// Prefabs
	public GameObject TitlePrefab;
	public GameObject EntryPrefab;
	public GameObject CopyrightPrefab;
	public GameObject SpacePrefab;
	public GameObject HeaderPrefab;
    public GameObject FooterPrefab;

    CreditsData m_data;

	void Awake () {

        // Get scrollrect compoinent
        m_scroll = GetComponent<ScrollRect>();

		// Load daata
		m_data = new CreditsData ();
		m_data.Load ();

        // Create initial DOM
        CreateCredits();

		// Ped the first value
		if (m_scroll != null) {
			// A normalized position of 1 is the top of a vertical ScrollRect.
			m_scroll.verticalNormalizedPosition = 1.0f;
		}
	}

	[ContextMenu ("RELOAD")]
	public void Reload() {

		// Load daata
		m_data.Load ();

		// Clear the old rows, so the DOM is built again
		for (int i = m_scroll.content.childCount - 1; i >= 0; i--) {
			Transform row = m_scroll.content.GetChild(i);
			row.SetParent(null, false);
			Destroy(row.gameObject);
		}

		// Create initial DOM
        CreateCredits();

		// Ped the first value
		if (m_scroll != null) {
			m_scroll.verticalNormalizedPosition = 1.0f;
		}
	}

	void OnEnable() {
		if (ResetOnEnable) {
			if (m_scroll != null) {
				m_scroll.verticalNormalizedPosition = 1.0f;
			}
		}
	}
	
	void Update () {
		// Turns ScrollSpeed from content units per second into normalized units. With content
		// height 2000, speed 50 and a 0.02 s frame, the step is 0.0005.
		float heightInNormal = 1.0f / m_scroll.content.sizeDelta.y;
		m_scroll.verticalNormalizedPosition -= Time.deltaTime * heightInNormal * ScrollSpeed;

		// Jumps back to the top after passing the bottom, so the credits loop.
		if (m_scroll.verticalNormalizedPosition > 1 || m_scroll.verticalNormalizedPosition < 0) 
		{
			m_scroll.verticalNormalizedPosition = 1;
		}
	}

    public void CreateCredits() {
        // Builds only into empty content, so calling it again leaves existing rows as they are.
        if (m_scroll.content.childCount > 0) {
            return;
        }

        // Instantiate the header, may not be at the right height 
        GameObject header = GameObject.Instantiate(HeaderPrefab);
        header.transform.SetParent(m_scroll.content.transform,false);        

        // Roll through old data and add in appropriate objects
        List<CreditsEntry> list = m_data.Entries;
        for (int i=0; i<list.Count; i++) 
        {
            CreditsEntry entry = list[i];
            switch (entry.Type) {
            case CreditsEntry.EntryType.Header: 
                {
                    GameObject title = GameObject.Instantiate(TitlePrefab);
                    Text text = title.GetComponentInChildren<Text>();
                    string label = entry.Text;
                    if (Localize) {
                        label = LocalizationManager.Instance.GetLocalizedText(label, label);
                    }

                    text.text = label;

                    title.transform.SetParent(m_scroll.content.transform,false); 
                }
                break;
            case CreditsEntry.EntryType.Entry: 
                {
                    GameObject cred = GameObject.Instantiate(EntryPrefab);
                    Text text = cred.GetComponentInChildren<Text>();
                    string label = entry.Text;
                    if (Localize) {
                        label = LocalizationManager.Instance.GetLocalizedText(label, label);
                    }
                    text.text = label;

                    cred.transform.SetParent(m_scroll.content.transform,false); 
                }
                break;
            case CreditsEntry.EntryType.Copyright: 
                {
                    GameObject cred = GameObject.Instantiate(CopyrightPrefab);
                    Text text = cred.GetComponentInChildren<Text>();
                    string label = entry.Text;
                    if (Localize) {
                        label = LocalizationManager.Instance.GetLocalizedText(label, label);
                    }

                    // We don't store \n as it's already a special character in text, so we store it as a string and replace it
                    text.text = label.Replace("\\n","\n");

                    cred.transform.SetParent(m_scroll.content.transform,false); 
                }
                break;
            case CreditsEntry.EntryType.Space: 
                {
                    GameObject cred = GameObject.Instantiate(SpacePrefab);
                    cred.transform.SetParent(m_scroll.content.transform,false); 
                }
                break;
            case CreditsEntry.EntryType.Version:
                // Shown only when the app version is known. The entry text is a prefix for the
                // version, and it is not localized.
                if (MelriLor.Core.Parameters.AppVersion != MelriLor.Core.Parameters.UnknownParamString) 
                {
                    GameObject cred = GameObject.Instantiate(EntryPrefab);
                    Text text = cred.GetComponentInChildren<Text>();
                    text.text = entry.Text + MelriLor.Core.Parameters.AppVersion;

                    cred.transform.SetParent(m_scroll.content.transform,false); 
                }
                break;
            default:
                break;
            }
        }

        // Instantiate the footer, may not be at the right height 
        GameObject footer = GameObject.Instantiate(FooterPrefab);
        footer.transform.SetParent(m_scroll.content.transform,false);        
    }
}
