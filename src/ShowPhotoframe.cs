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
        // The Image must be on this same GameObject. Otherwise m_image is null and both setters
        // throw.
        m_image =gameObject.GetComponent<Image>();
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
