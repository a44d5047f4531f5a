/*
 * Holds an Inspector reference to a Content object; Start does nothing.
 */
using UnityEngine;

public class ReferenceContentTest : MonoBehaviour {

    public Content contentref;

    private void Start()
    {
    }
}
