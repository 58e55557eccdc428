/*
 * Toggles the Animator's isSelected bool so a bird button can show its selected or idle state.
 */
using UnityEngine;

public class BirdButtonAnimatorController : MonoBehaviour
{
    public void setSelected(bool selected)
    {
        GetComponent<Animator>().SetBool("isSelected", selected);
    }
}
