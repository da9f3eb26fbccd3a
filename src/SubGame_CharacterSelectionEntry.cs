/*
 * Fills one character slot in a selection list: a null model shows the slot as locked, otherwise
 * it loads the portrait and marks the character as chosen for the current lesson, held by a lesson
 * in the user's lesson list, or free.
 */
using UnityEngine;

public class SubGame_CharacterSelectionEntry : UIEntry<Models.UserCharacter>
{
    [SerializeField]
    private UnityEngine.UI.Image characterImage;

    [SerializeField]
    private UnityEngine.UI.Image selectedImage;

    [SerializeField]
    private UnityEngine.UI.Image lockImage;

    [SerializeField]
    private UnityEngine.UI.Image AlreadySelectedImage;

    public override void OnInitialize(Models.UserCharacter model)
    {
        // A null model only switches on the lock and returns, so the portrait and both markers
        // keep whatever state they had.
        if (model == null)
        {
            lockImage.gameObject.SetActive(true);
            return;
        }

        lockImage.gameObject.SetActive(false);


        characterImage.sprite = AssetLoader.LoadAsset<Sprite>(model.Character.PortraitPath);

        // This check runs first, so a character that is the current lesson's own choice shows as
        // selected even when the lesson list also holds its id.
        if (SubGameManager.GetInstance.CurrentLesson.user_character_id == model.id)
        {
            selectedImage.gameObject.SetActive(true);
            AlreadySelectedImage.gameObject.SetActive(false);
        }

        else if (WebModelData.GetInstance.UserInfos.lesson.Exists(x => x.user_character_id == model.id))
        {
            selectedImage.gameObject.SetActive(false);
            AlreadySelectedImage.gameObject.SetActive(true);
        }
        else
        {
            selectedImage.gameObject.SetActive(false);
            AlreadySelectedImage.gameObject.SetActive(false);
        }

    }
}
