/*
 * Sets two image fill amounts and drops the trailing value to 0 when it exceeds the current one.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIProcess : MonoBehaviour {


    public Image m_ImgCur;
    public Image m_ImgLast;

    public void SetFillAmounts(float fvalue, float flast)
    {
         if (flast > fvalue) flast = 0;
         m_ImgCur.fillAmount  = fvalue;
         m_ImgLast.fillAmount = flast;
    }
}
