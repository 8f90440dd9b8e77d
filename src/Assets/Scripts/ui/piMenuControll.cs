/*
 * Drives a four-sector radial menu. Each frame it takes a direction from the mouse, relative to
 * the arrow sprite, or from the controller axes. It turns that direction into an angle and points
 * the arrow at the matching sector. Pressing A or the left mouse button picks that sector: the
 * cursor gets tool1 through tool4, or, when piMenuTools2 is set, the bottom and left sectors open
 * the journal or the shop instead. Every pick deactivates this object, which stops Update until
 * something re-enables the menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class piMenuControll : MonoBehaviour
    {
        public GameObject arrowSprite;
        public GameObject cursor;
        public OpenPreferenceUICursor openerScript;
        public bool piMenuTools2;
        public GameObject shop;
        public GameObject jornal;
        public Tools tool1;
        public Tools tool2;
        public Tools tool3;
        public Tools tool4;
        public GameObject moneyUI;

        /// <summary>
        /// The horizontal and vertical parts of the pointing direction. They are public fields that
        /// persist between frames, so with a controller at rest the last direction stays selected.
        /// </summary>
        public float ankathete;
        public float gegenkathete;

        public GameObject shopFirstButton;
        public GameObject jornalFirstButton;
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        //Pi Menu to Mouse

            if(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ButtonExplainer>().controllerOn == false)
            {
                // In mouse mode the direction runs from the arrow sprite's screen position to the
                // mouse.
                Vector2 mousPos = Input.mousePosition;
                ankathete = mousPos.x - arrowSprite.transform.position.x;
                gegenkathete = mousPos.y - arrowSprite.transform.position.y;
            }
                //Pi Menu to Axis
            else if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
            {
                // Adding 0.01 turns an axis that reads 0 into 0.01, so in controller mode the
                // quotient below never divides by exactly zero and the zero-zero case cannot be
                // reached from this branch.
                ankathete = Input.GetAxisRaw("Horizontal") + 0.01f;
                gegenkathete = Input.GetAxisRaw("Vertical") + 0.01f;
            }

            // Atan only returns -90..90 degrees. The quadrant checks below shift it so that a ends
            // up as the direction's usual angle plus 180, in the range 0..360: right gives 180, up
            // gives about 270, down gives about 90. On shared borders, a later check overwrites an
            // earlier one.
            float degre = Mathf.Atan(gegenkathete / ankathete) * (180 / Mathf.PI);
            float a = 0;

                if(ankathete >= 0 && gegenkathete <= 0)
                {
                    a = degre + 180;
                }
                if(ankathete >= 0 && gegenkathete >= 0)
                {
                    a = degre + 180;
                }
                if(ankathete <= 0 && gegenkathete >= 0)
                {
                    a = degre + 360;
                }
                if(ankathete <= 0 && gegenkathete <= 0)
                {
                    a = degre;
                }
                // An exact zero vector gets a fixed 270.1, which falls in the tool1 sector.
                if(ankathete == 0 && gegenkathete == 0)
                {
                    a = 270.1f;
                }
                
                Debug.Log("degre: " + degre + " gegenkathete: " + gegenkathete + " ankathete: " + ankathete);

               // Each sector is 90 degrees wide, with open bounds, so an angle of exactly 45, 135,
               // 225 or 315 selects nothing. The arrow is rotated to the sector's centre. This
               // sector, 225..315, is pointing up, which selects tool1.
               if(a > 225 && a < 315)
               {
                    arrowSprite.transform.eulerAngles = new Vector3(0, 0, 270);
                   	if(Input.GetButton("AButton") || Input.GetMouseButton(0))
                    {
                        cursor.GetComponent<Cursor>().selectTool = tool1;
                        // Hiding the menu and clearing aRootUIOpen closes it after a tool is
                        // chosen.
                        gameObject.SetActive(false);
                        openerScript.aRootUIOpen = false;
                    }
               }
               
               if(a > 135 && a < 225)
                {
                    arrowSprite.transform.eulerAngles = new Vector3(0, 0, 180);
                    if(Input.GetButton("AButton") ||  Input.GetMouseButton(0))
                    {
                        cursor.GetComponent<Cursor>().selectTool = tool2;
                        gameObject.SetActive(false);
                        openerScript.aRootUIOpen = false;
                    }
                }
                
                if(a > 45 && a < 135)
                {
                    arrowSprite.transform.eulerAngles = new Vector3(0, 0, 90);
                    if(Input.GetButton("AButton") || Input.GetMouseButton(0))
                    {
                        // With piMenuTools2 set, this bottom sector opens the journal and hides
                        // the money display instead of choosing tool3. In that case aRootUIOpen is
                        // left unchanged.
                        if(piMenuTools2 == false)
                        {       
                            cursor.GetComponent<Cursor>().selectTool = tool3;
                            openerScript.aRootUIOpen = false;
                        }
                        else
                        {
                            jornal.SetActive(true);
                            moneyUI.SetActive(false);

                            // The selection is cleared and then set, so controller navigation
                            // starts on the journal's first button.
                            EventSystem.current.SetSelectedGameObject(null);
                            EventSystem.current.SetSelectedGameObject(jornalFirstButton);
                        }
                        gameObject.SetActive(false);
                    }
                }
                
                // The left direction is split across two ranges, 0..45 and 315..360, because a
                // wraps around at 360. Both ranges run the same code.
                if(a < 45 && a > 0)
                {
                    arrowSprite.transform.eulerAngles = new Vector3(0, 0, 0);
                    if(Input.GetButton("AButton") || Input.GetMouseButton(0))
                    {
                        if(piMenuTools2 == false)
                        {
                            cursor.GetComponent<Cursor>().selectTool = tool4;
                            openerScript.aRootUIOpen = false;
                        }
                        else
                        {
                            shop.SetActive(true);
                            shop.GetComponent<ShopScript>().goToStart();
                            moneyUI.SetActive(false);

                            EventSystem.current.SetSelectedGameObject(null);
                            EventSystem.current.SetSelectedGameObject(shopFirstButton);
                        }
                        gameObject.SetActive(false);
                    }
                }

                // This range is the other half of the left sector; at exactly 0 or 360, neither
                // half matches.
                if(a < 360 && a > 315)
                {
                    arrowSprite.transform.eulerAngles = new Vector3(0, 0, 0);
                    if(Input.GetButton("AButton") || Input.GetMouseButton(0))
                    {
                        if(piMenuTools2 == false)
                        {
                            cursor.GetComponent<Cursor>().selectTool = tool4;
                            openerScript.aRootUIOpen = false;
                        }
                        else
                        {
                            shop.SetActive(true);
                            shop.GetComponent<ShopScript>().goToStart();
                            moneyUI.SetActive(false);

                            EventSystem.current.SetSelectedGameObject(null);
                            EventSystem.current.SetSelectedGameObject(shopFirstButton);
                        }
                        gameObject.SetActive(false);
                    }
                }
        }
    }
