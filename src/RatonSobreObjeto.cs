/*
 * Adds a hover lift to hand cards: entering raises the card 30 units, grows it by 0.03 and moves
 * its slot to the last sibling so it draws on top, and exiting reverses all three. moveable pairs
 * each exit with one enter. Every frame Update keeps a hand card at its slot's rotation, and holds
 * a staff card upright at its original scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UIElements;

public class RatonSobreObjeto : MonoBehaviour , IPointerEnterHandler, IPointerExitHandler
{
    private Vector3 originalScale;

    private bool moveable = true;

    public void Awake()
    {
        // Must match the scale CartasController gives new cards, since an exit and the staff state
        // both reset the card to it.
        originalScale = new Vector3(0.16f, 0.24f, 1);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (moveable && !gameObject.GetComponent<CartaLogic>().isUp)
        {
            LeanTween.moveY(this.gameObject, transform.position.y + 30, 0.15f);
            transform.localScale = transform.localScale + new Vector3(0.03f, 0.03f, 0.03f);
            transform.parent.SetAsLastSibling();
            moveable = false;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // If a hovered card went up to the staff, moveable stays false; after it comes down, the
        // next enter is skipped and the next exit restores it.
        if (!moveable && !gameObject.GetComponent<CartaLogic>().isUp)
        {
            LeanTween.moveY(this.gameObject, transform.parent.position.y, 0.15f);
            transform.localScale = originalScale;
            transform.parent.SetAsFirstSibling();
            moveable = true;
        }
    }
    private void Update()
    {
        if (!gameObject.GetComponent<CartaLogic>().isUp)
        {
            transform.rotation = transform.parent.rotation;
        }
        else
        {
            transform.rotation = Quaternion.Euler(0,0,0);

            transform.localScale = originalScale;
        }
    }
}
