/*
 * Pages through frame pickers and passes the chosen frame sprite to a ShowPhotoframe. nextpage and
 * previouspage only change curpage and oldpage, with wrap-around, and Update then hides the old
 * page and shows the current one. SelectPhotoFrame hides the frame panel and sends m_sprites[num]
 * to m_showphoto.
 */
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement; //需要载入场景时需要包含的命名空间

using UnityEngine.UI;
public class Photoframe : MonoBehaviour {

    //切换页面;

    
    public Sprite[]    m_sprites;  //相框图片
    public GameObject[] m_objpage;//共内含两张相框的几个page页面;
    public GameObject  m_PhotoFrameObj;//相框面板
    public ShowPhotoframe m_showphoto;


    private int m_SelectNum = 0;
    private int curpage = 0;
    /// <summary>
    /// 100 marks that no page has been shown yet, so the first Update only activates page 0 and
    /// hides nothing.
    /// </summary>
    private int oldpage = 100;
	// Use this for initialization
	void Start () {
        for (int i = 0; i < m_objpage.Length; i++)
        {
            m_objpage[i].SetActive(false);
        }
        m_PhotoFrameObj.SetActive(false);
        curpage = 0 ;
    }
	
	// Update is called once per frame
	void Update () {
        //切换页面
        if (curpage!=oldpage)
        {
            if(oldpage!=100)
            {
                m_objpage[oldpage].SetActive(false);
            }
            m_objpage[curpage].SetActive(true);

        }
        
	}
    public void nextpage()
    {
        oldpage = curpage;
        curpage++;

        // Wraps around: with three pages, nextpage from page 2 goes to page 0, and previouspage
        // from page 0 goes to page 2.
        if (curpage >= m_objpage.Length)
        {
            curpage = 0;
        }
    }
    public void previouspage()
    {
        oldpage = curpage;
        curpage --;

        if (curpage <0)
        {
            curpage = m_objpage.Length-1;
        }
    }

    /// <summary>
    /// num must be a valid index into m_sprites.
    /// </summary>
    public void SelectPhotoFrame(int num)
    {
        m_SelectNum=num;
        m_PhotoFrameObj.SetActive(false);
        SetSelectSprite(m_sprites[m_SelectNum]);
    }

    private void SetSelectSprite(Sprite sprite)
    {
        Debug.Log("GetSelectSprite" + m_SelectNum);
        m_showphoto.SelectSprite(sprite);
    }

   
}
