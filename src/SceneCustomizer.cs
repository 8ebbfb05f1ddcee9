/*
 * Recolors a backdrop of sky, two cloud groups, palms and dunes to one of two fixed palettes.
 * Because of ExecuteInEditMode, Update also runs in the editor, so ticking setBlue or setOrange in
 * the inspector applies that palette once and then clears the flag. SetBlue and SetOrange can also
 * be called directly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneCustomizer : MonoBehaviour
{
    public bool setBlue;
    public bool setOrange;


    public tk2dBaseSprite sky;
    public GameObject clouds1;
    public GameObject clouds2;
    public tk2dBaseSprite palms;
    public tk2dBaseSprite diunes;
    

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called per frame
	void Update () {
        // If both flags are set in the same frame, blue is applied first and then overwritten by
        // orange.
        if (setBlue)
        {
            SetBlue();
            setBlue = false;
        }
        if (setOrange)
        {
            SetOrange();
            setOrange = false;
        }
	}

    public void SetBlue()
    {
        sky.color = new Color(162f/ 255f, 215f / 255f, 233f / 255f);
        // Passing true includes inactive children, so hidden cloud sprites are recolored too;
        // channels are 0-255 values divided by 255, and alpha stays at 1.
        tk2dBaseSprite[] sprites = clouds1.GetComponentsInChildren<tk2dBaseSprite>(true);
        foreach (tk2dBaseSprite sp in sprites)
        {
            sp.color = new Color(189f / 255f, 226f / 255f, 244f / 255f);
        }
        sprites = clouds2.GetComponentsInChildren<tk2dBaseSprite>(true);
        foreach (tk2dBaseSprite sp in sprites)
        {
            sp.color = new Color(220f / 255f, 238f / 255f, 247f / 255f);
        }
        palms.color = new Color(104f / 255f, 149f / 255f, 180f / 255f);
        diunes.color = new Color(82f / 255f, 127f / 255f, 146f / 255f);
    }

    public void SetOrange()
    {
        sky.color = new Color(228f/255f, 125f/255f, 38f/255f);
        tk2dBaseSprite[] sprites = clouds1.GetComponentsInChildren<tk2dBaseSprite>(true);
        foreach (tk2dBaseSprite sp in sprites)
        {
            sp.color = new Color(242f / 255f, 160f / 255f, 44f / 255f);
        }
        sprites = clouds2.GetComponentsInChildren<tk2dBaseSprite>(true);
        foreach (tk2dBaseSprite sp in sprites)
        {
            sp.color = new Color(251f / 255.0f, 219.0f / 255.0f, 118.0f / 255.0f);
        }
        palms.color = new Color(174f / 255.0f, 85.0f / 255.0f, 28.0f / 255.0f);
        diunes.color = new Color(139f / 255f, 69f / 255f, 21f / 255f);
    }
}
