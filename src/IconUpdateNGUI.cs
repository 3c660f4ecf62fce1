/*
 * Each frame lights icon slots from GameManageLocal.instance.GetIconLightingArry. Lit entries are
 * packed into the leading m_UISprite slots, and the slot whose sprite matches the static typeName
 * gets full alpha with its effect on.
 */
using UnityEngine;

public class IconUpdateNGUI : MonoBehaviour
{
	public UISprite[] m_UISprite;
	public GameObject[] effect;
	public static string typeName;
	private string[] spriteName = new string[] { "BB-new－16-2-3 UI-13", "BB-new－16-2-3 UI-14", "BB-new－16-2-3 UI-10", "BB-new－16-2-3 UI-12", "BB-new－16-2-3 UI-11" };
	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < m_UISprite.Length; i++)
		{
			m_UISprite[i].enabled = false;
			if(effect[i]!=null)
				effect[i].SetActive(false);
		}

		typeName = string.Empty;
    
	}
	
	// Update is called once per frame

 void Update () 
 {
	    updateIcon();
 }
    void updateIcon()
    {
           int k = 0;
		   for (int i = 0; i < m_UISprite.Length; i++)
		   {
			   // Values above 0 light an icon and must be 1 to 5 to index spriteName. For example,
			   // entries 0 and 2 returning 3 and 1 put spriteName[2] in slot 0 and spriteName[0]
			   // in slot 1.
			   int num = GameManageLocal.instance.GetIconLightingArry(i);
			   if (num > 0)
			   {
				   m_UISprite[k].enabled = true;
				   m_UISprite[k].spriteName = spriteName[num - 1];
                   if (m_UISprite[k].spriteName == typeName)
                   {
                       m_UISprite[k].alpha = 1;
                       // effect is indexed by the source entry i, not by the packed slot k.
                       if (effect[i] != null)
                           effect[i].SetActive(true);
                   }
                   else
                   {
                       m_UISprite[k].alpha = 0.6f;
                       if (effect[i] != null)
                           effect[i].SetActive(false);
                   }
                   k++;
               }
           }
    }
}
