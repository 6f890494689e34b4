using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One game record row of the profile's history tab.
/// </summary>
public class ProfilePlayerHistoryTextAction : MonoBehaviour
{
    public Text txtRecord;

    public void Init(string record)
    {
        txtRecord.text = record;
    }
}
