using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement; //需要载入场景时需要包含的命名空间

using UnityEngine.UI;
public class ShowPhotoframe : MonoBehaviour {
    

    public Photoframe m_photoframe;
    private Image m_image;
    private Sprite m_sprite;

    private bool bgetsprite = false;
    // Use this for initialization
    void Start () {
        // The Image must be on this same GameObject. Otherwise m_image is null and Start and both
        // setters throw. Its sprite is kept for GetBackSprite.
        m_image =gameObject.GetComponent<Image>();
        m_sprite = m_image.sprite;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void GetBackSprite()
    {
        m_image.sprite = m_sprite;
    }

    public void SelectSprite(Sprite m_spr)
    {
        m_image.sprite = m_spr;
    }
}
