/*
 * Lets a right click toggle the saveCard flag on the parent's CartaLogic, marking a card to be
 * kept through a reset; other mouse buttons are ignored, and the component must sit on a child of
 * the card.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RatonSobreBoton : MonoBehaviour , IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Right)
        {
            if (!transform.parent.GetComponent<CartaLogic>().saveCard)
            {
                transform.parent.GetComponent<CartaLogic>().saveCard = true;
            }
            else
            {
                transform.parent.GetComponent<CartaLogic>().saveCard = false;
            }
        }
    }
}
