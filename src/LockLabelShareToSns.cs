/*
 * Shows the child icon whose name equals the skin's lock info and hides the other children. With
 * no lock info, the first child is shown. ShareIconName reports the name of the chosen child.
 */
using UnityEngine;

public class LockLabelShareToSns : MonoBehaviour
{
    int shareIconIndex;
    
    public string ShareIconName
    {
        get
        {
            // When no child name matched, the index stays 0, so this returns the first child's
            // name.
            return transform.GetChild(shareIconIndex).gameObject.name;
        }
    }

    void OnRefresh(GameSkinItemBase skinItem)
    {
        // Reset first so a match from an earlier skin doesn't carry over.
        shareIconIndex = 0;
        
        for(int i = 0; i < transform.childCount; i ++)
        { 
            if (string.IsNullOrEmpty(skinItem.SkinLockInfo))
            {
                transform.GetChild(i).gameObject.SetActive(i == shareIconIndex);
            }
            else
            {
                if (transform.GetChild(i).gameObject.name == skinItem.SkinLockInfo)
                {
                    // If several children share the name, all are shown and the last one becomes
                    // the share icon.
                    shareIconIndex = i;
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }
}
