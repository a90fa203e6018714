using UnityEngine;

/// <summary>
/// Empty behaviour; the constructor and the Start and Update hooks do nothing.
/// </summary>
public class TeamEditScrollCtrl : MonoBehaviour
{
    public TeamEditScrollCtrl ()
    {
    }
    // Use this for initialization
    void Start ()
    {
    
    }

    // Update is called once per frame
    void Update ()
    {
    
    }
}
