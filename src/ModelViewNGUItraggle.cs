/*
 * Drives a page indicator with left and right arrows. Locked mode uses five dots in m_sprite;
 * unlocked mode uses twenty in m_unlockedSprite, split into halves shown by show_up and show_down.
 * Reset lays out the dots for a mode and SetUItraggle moves the highlight. Both go through
 * GetUINum, which wraps the index and sets the arrow colliders and the isLeft/isRight flags that
 * Update turns into arrow dimming.
 */
using UnityEngine;

public class ModelViewNGUItraggle : MonoBehaviour
{
	public UISprite[] m_sprite;
	public UISprite[] m_unlockedSprite;
	public GameObject show_up;
	public GameObject show_down;
	/// <summary>
	/// Index of the highlighted dot in whichever array the last Reset chose.
	/// </summary>
	int cur;
	bool m_unlocked = false;
	public GameObject leftObj;
	public GameObject rightObj;
	public GameObject m_lock;
	public GameObject m_unlock;
	public BoxCollider left;
	public BoxCollider right;
	private UISprite left_sprite;
	private UISprite right_sprite;
	private bool isLeft;
	private bool isRight;
	void Awake()
	{
		left_sprite = leftObj.GetComponent<UISprite>();
		right_sprite = rightObj.GetComponent<UISprite>();
	}
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// An arrow at its end of the range is dimmed to 0.5 alpha.
		if (isLeft)
		{
			left_sprite.alpha = 0.5f;
		}
		else
		{
			left_sprite.alpha = 1;
		}
		if (isRight)
		{
			right_sprite.alpha = 0.5f;
		}
		else
		{
			right_sprite.alpha = 1;
		}
	}

	public void Reset(int current, bool isunlocked)
	{
		current = GetUINum(current, isunlocked);
		for (int i = 0; i < m_sprite.Length; i++)
		{
			m_sprite[i].enabled = false;
		}
		for (int i = 0; i < m_unlockedSprite.Length; i++)
		{
			m_unlockedSprite[i].enabled = false;
		}
		if (!isunlocked)
		{
			for (int i = 0; i < m_sprite.Length; i++)
			{
				m_sprite[i].enabled = true;
				m_sprite[i].alpha = 0.5f;
			}
			// Every dot starts dimmed and only the current one is set to full alpha.
			m_sprite[current].alpha = 1;
		}
		else
		{
			m_lock.SetActive(false);
			m_unlock.SetActive(true);
			for (int i = 0; i < m_unlockedSprite.Length; i++)
			{
				m_unlockedSprite[i].enabled = true;
				m_unlockedSprite[i].alpha = 0.5f;
			}
			m_unlockedSprite[current].alpha = 1;
		}
		cur = current;
		m_unlocked = isunlocked;
	}

	public void SetUItraggle(int num, bool isunlocked, bool end = false)
	{
		if (end)
		{
			m_sprite[cur].alpha = 0.5f;
			// end forces the last locked dot. GetUINum is called only for its side effect of
			// disabling the right arrow.
			m_sprite[4].alpha = 1;
			GetUINum(4, false);

			cur = 4;
			return;
		}

		int cur_num = GetUINum(num, isunlocked);

		if (!isunlocked)
		{
			m_sprite[cur].alpha = 0.5f;
			m_sprite[cur_num].alpha = 1;

		}
		else
		{
			m_unlockedSprite[cur].alpha = 0.5f;
			m_unlockedSprite[cur_num].alpha = 1;
		}
		cur = cur_num;
	}

	private int GetUINum(int num, bool isunlocked)
	{
		int cur_num = 0;
		left.enabled = true;
		right.enabled = true;
		isLeft = false;
		isRight = false;
		if (!isunlocked)
		{
			// Wraps into 0..4; for example, num 7 gives 2, a middle dot with both arrows active.
			// num is expected to be non-negative, since % keeps a negative sign.
			cur_num = num % 5;
			if(cur_num==0)
			{
				isLeft = true;
				left.enabled = false;
			}
			else if (cur_num == 4)
			{
				isRight = true;
				right.enabled = false;
			}
			else if (cur_num != 0 && cur_num != 4)
			{
				left.enabled = true;
				right.enabled = true;
				isLeft = false;
				isRight = false;
			}

		}
		else
		{

			// Wraps into 0..19; for example, 23 gives 3, which is in the first half, so show_up is
			// active. A result of 19 disables the right arrow.
			cur_num = num % 20;

			Debug.Log("isunlocked");

			if (cur_num > 9)
			{
				show_up.SetActive(false);
				show_down.SetActive(true);
			}
			else
			{
				show_up.SetActive(true);
				show_down.SetActive(false);
			}


			if(cur_num==0)
			{
				left.enabled = false;
				isLeft = true;
			}
			else if(cur_num==19)
			{
				right.enabled = false;
				isRight = true;
			}
			else
			{
				left.enabled = true;
				right.enabled = true;
				isLeft = false;
				isRight = false;
			}
		}
		return cur_num;
	}

}
