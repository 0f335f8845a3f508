using UnityEngine;

namespace BeatemUp
{
    /// <summary>
    /// Marks the object of the car cutscene that StartDialogRemyCar keeps a reference to.
    /// </summary>
    public class DisconnectFromParrent : MonoBehaviour
    {
    }
}
