/*
 * Sizes and places a UI element from coordinates given on an 800 by 480 reference layout, scaled
 * to the current GestionJeu.width and GestionJeu.height. Start does the one-time layout, caches
 * the Button or Image it needs, and picks a star sprite, all chosen by the numeric type code.
 * Update then turns buttons on or off each frame from level progress and GestionJeu flags. If
 * bouger is set, it also slides the element in from the right.
 */
using UnityEngine;
using UnityEngine.UI;

public class positionImage : MonoBehaviour
{
    public int posX;
    public int posY;
    public int tailleX;
    public int tailleY;
    public bool bouger;

    public bool respectRatioHeight;
    public bool respectRatioWidth;
    public bool reduire;

    public int type;

    /// <summary>
    /// Current x of the slide on the reference layout. Start sets it 500 units right of posX and
    /// Update moves it back toward posX.
    /// </summary>
    private float posXDefil;

    public Transform button;

    public bool isActiv;


    private RectTransform tmpTransform;
    private Button UIbutton;
    private float scale = 1;

    public Sprite oneStar;
    public Sprite twoStar;
    public Sprite threeStar;

    private Image image;

    void Start()
    {

        tmpTransform = (RectTransform)this.transform;
        scale = 1;
        posXDefil = posX + 500;
        // A ratio flag makes the element square, sized from the height or width factor alone. For
        // example, tailleX 100 at a width of 1600 gives 200 by 200.
        if (respectRatioHeight)
        {
            tmpTransform.sizeDelta = new Vector2(tailleY * GestionJeu.height / 480 * scale, tailleY * GestionJeu.height / 480 * scale);
        }
        else if (respectRatioWidth)
        {
            tmpTransform.sizeDelta = new Vector2(tailleX * GestionJeu.width / 800f * scale, tailleX * GestionJeu.width / 800f * scale);
        }
        else
        {
            tmpTransform.sizeDelta = new Vector2(tailleX * GestionJeu.width / 800f * scale, tailleY * GestionJeu.height / 480 * scale);
        }
       
        // With a button set, posX and posY are offsets from that button's position. Otherwise, -1
        // in either one keeps the position from the scene.
        if (button != null)
        {
            tmpTransform.position = new Vector2(button.GetComponent<Button>().transform.position.x + posX * GestionJeu.width / 800f, button.GetComponent<Button>().transform.position.y + posY * GestionJeu.height / 480f);
        }
        else if (posX != -1 && posY != -1)
        {
            tmpTransform.position = new Vector2(posX * GestionJeu.width / 800f * scale, posY * GestionJeu.height / 480f * scale);
        }

        // The Image is fetched only for star types above 1000. Cases 1001 to 1003 need it already
        // set, or the sprite assignment has no target.
        if (type > 1000) { image = this.gameObject.GetComponent<Image>(); }

        // This caches the Button for the types that Update toggles. Update uses UIbutton for types
        // 103 to 109 and 200 without fetching it again.
        switch (type)
        {
            case 200:
                UIbutton = this.GetComponent<Button>();
                break;
            case 103:
                UIbutton = this.GetComponent<Button>();
                break;
            case 104:
                UIbutton = this.GetComponent<Button>();
                break;
            case 105:
                UIbutton = this.GetComponent<Button>();
                break;
            case 106:
                UIbutton = this.GetComponent<Button>();
                break;
            case 107:
                UIbutton = this.GetComponent<Button>();
                UIbutton.interactable = true;
                break;
            case 108:
                UIbutton = this.GetComponent<Button>();
                break;
            case 109:
                UIbutton = this.GetComponent<Button>();
                break;

            case 1001: image.sprite = oneStar; break;
            case 1002: image.sprite = twoStar; break;
            case 1003: image.sprite = threeStar; break;

        }
    }

    void Update()
    {
        // Types 2 to 15 act as level buttons. Type 3 unlocks once maxLevel is above 2. This only
        // ever enables and never disables, and the component is fetched again each frame.
        if (type > 1 && type < 16 && StoredData.maxLevel > type - 1)
        {
            UIbutton = this.GetComponent<Button>();
            UIbutton.interactable = true;
        }
        // Types 103 to 109 copy their GestionJeu completion flags every frame, so the button
        // follows the flag both ways.
        if (type == 103)
        {
            if (GestionJeu.sawMillTerminer)
            {
                UIbutton.interactable = true;
            }
            else
            {
                UIbutton.interactable = false;
            }
        }
        if (type == 104)
        {
            if (GestionJeu.forgeTerminer)
            {
                UIbutton.interactable = true;
            }
            else
            {
                UIbutton.interactable = false;
            }
        }
        if (type == 105)
        {
            if (GestionJeu.forgeTerminer)
            {
                UIbutton.interactable = true;
            }
            else
            {
                UIbutton.interactable = false;
            }
        }
        if (type == 106)
        {
            if (GestionJeu.forgeTerminer && GestionJeu.sawMillTerminer)
            {
                UIbutton.interactable = true;
            }
            else
            {
                UIbutton.interactable = false;
            }
        }
        if (type == 108)
        {
            if (GestionJeu.chaudronTerminer)
            {
                UIbutton.interactable = true;
            }
            else
            {
                UIbutton.interactable = false;
            }
        }
        if (type == 109)
        {
            if (GestionJeu.chaudronTerminer && !GestionJeu.isVillageStatic)
            {
                UIbutton.interactable = true;
            }
            else
            {
                UIbutton.interactable = false;
            }
        }
        // Type 200 is enabled once a server uid exists and the tutorial counter is past 10.
        // Nothing here disables it again.
        if (type == 200  &&  StoredData.uidServer != 0 && StoredData.tutorial > 10)
        {
            UIbutton.interactable = true;
        }


        // Moves 300 reference units per second, so the 500-unit slide takes about 1.7 seconds. The
        // position is set in absolute terms and ignores any button offset.
        if (bouger && posXDefil > posX)
        {
            posXDefil -= Time.deltaTime * 300;
            tmpTransform.position = new Vector2(posXDefil * GestionJeu.width / 800f * scale, posY * GestionJeu.height / 480f * scale);
        }

    }

}
