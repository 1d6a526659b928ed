using UnityEngine;

public class CharacterSelectScript : MonoBehaviour {

    // Use this for initialization
    public Animator anim;

    //USED FOR ANIMATION
    public int characterNumber;
    public int characterSelected;

    void Start () {

        anim = GetComponent<Animator>();
        characterSelected = TitleScript.selectedCharacter;
    }

    // Update is called once per frame
    void Update()
    {
        // Re-read every frame so a new pick switches highlights without reloading the scene.
        characterSelected = TitleScript.selectedCharacter;

        //Overriding Animation conditions
        if (characterSelected == characterNumber)
        {
            anim.SetInteger("CurrentCharacter", characterNumber);
        }
        else
        {
            // Any non-selected figure writes 0, so 0 must stay the animator's idle value and no
            // figure may use characterNumber 0.
            anim.SetInteger("CurrentCharacter", 0);
        }
    }
}
