/*
 * Shows one power-up item as an icon. setItemEntity fills the name text and sprite from a
 * PowerUpItemEntity, and setSelectedBadge switches between SELECTED and NONE. changeBadge mirrors
 * each state change onto the two badge objects.
 */
using UnityEngine;

public class BtnItemIconCtrl : MonoBehaviour
{
    public enum ITEM_STATE
    {
        NONE,BASE,SELECTED
    }
    public ITEM_STATE state = ITEM_STATE.NONE;
    public GameObject BASE_BADGE;
    public GameObject SELECTED_BADGE;

    public PowerUpItemEntity mItemEntity; 
    public TextMesh mItemName;
    public SpriteRenderer mItemSprite;
    public TextMesh mSelectedNumber;
    public Sprite[] ITEM_SPRITES;
    public void setItemEntity(PowerUpItemEntity pItemEntity){
        mItemEntity = pItemEntity;
        mItemEntity.debugContent();
        mItemName.text = mItemEntity.mItemsName;
        // Item ids are used as 1-based indexes, so id 1 picks ITEM_SPRITES[0]; an id of 0, or one
        // above the array length, throws.
        mItemSprite.sprite = ITEM_SPRITES[mItemEntity.mItemsId-1];
        changeBadge();

    }
    /// <summary>
    /// Every state other than NONE, BASE included, counts as selected.
    /// </summary>
    public bool checkIsSelected(){
        if(state == ITEM_STATE.NONE)
            return false;
        return true;
    }
    public void setSelectedBadge(bool pFlg){
        if(pFlg){
            state = ITEM_STATE.SELECTED;
        }else{
            state = ITEM_STATE.NONE;
        }
        changeBadge();
    }

    private void changeBadge(){

        switch(state){
            case ITEM_STATE.BASE:
                BASE_BADGE.SetActive(true);
                SELECTED_BADGE.SetActive(false);
                break;
            case ITEM_STATE.SELECTED:
                BASE_BADGE.SetActive(false);
                SELECTED_BADGE.SetActive(true);
                break;
            case ITEM_STATE.NONE:
                BASE_BADGE.SetActive(false);
                SELECTED_BADGE.SetActive(false);
                break;
            default:
                break;
        }
    }
    public void setSelectedNumber(int pNumber){
        mSelectedNumber.text = ""+pNumber;
    }

}
