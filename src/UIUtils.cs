/*
 * Static NGUI helpers that reparent objects under a grid with reset transforms and copied layers,
 * convert between screen and NGUI coordinates relative to an anchor side, gray out widgets and
 * buttons while switching their colliders, and format server times, timers and numbers with
 * thousands separators.
 */
using System;
using UnityEngine;

public static class UIUtils
{
    /// <summary>
    /// The copy goes under grid at zero position and unit scale; direct children take the grid
    /// layer only when on layer 0, and deeper descendants are left as they are.
    /// </summary>
    public static GameObject MakeChildCell(GameObject prefab, Transform grid)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.transform.parent = grid;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.layer = grid.gameObject.layer;

		foreach (Transform child in go.transform)
		{
			if(child.gameObject.layer == 0)
				child.gameObject.layer = grid.gameObject.layer;
		}

        return go;
    }

    /// <summary>
    /// Unlike MakeChildCell, the root, its children and grandchildren all take the grid layer
    /// whatever they had; deeper levels keep theirs.
    /// </summary>
    public static GameObject MoveChildCell(this GameObject go, Transform grid)
    {
        go.transform.parent = grid;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
		go.layer = grid.gameObject.layer;

		foreach (Transform child in go.transform)
        {
			foreach (Transform child2 in child)
			{
				child2.gameObject.layer = grid.gameObject.layer;
			}
			child.gameObject.layer = grid.gameObject.layer; 
		}
		
		return go;
    }

    /// <summary>
    /// Makes go a sibling of component with the same local position, scale and rotation, copying
    /// the layer two levels down.
    /// </summary>
    public static void MoveSameTransform(GameObject go, Transform component)
    {
        go.transform.parent = component.parent;
        go.transform.localPosition = component.localPosition;
        go.transform.localScale = component.localScale;
        go.transform.localRotation = component.localRotation;
        go.gameObject.layer = component.gameObject.layer;

        foreach (Transform child in go.transform)
        {
            foreach (Transform child2 in child)
            {
                child2.gameObject.layer = component.gameObject.layer;
            }
            child.gameObject.layer = component.gameObject.layer;
        }
    }

    /// <summary>
    /// Pixels are normalized to 0–1, then scaled to manualHeight and an aspect-derived width around
    /// the center; at 1920x1080 with height 720, width is 1280 and (1920,1080) maps to (640,360).
    /// </summary>
    public static Vector3 ConvertMousePositionToNGUI(UIRoot root, Vector2 input, UIAnchor.Side side = UIAnchor.Side.Center)
    {
        float x = input.x / Screen.width;			// 0 - 1
        float y = input.y / Screen.height;			// 0 - 1

        float uiHeight = root.manualHeight;
        float uiWidth = uiHeight * Screen.width / (Screen.height);

		float newX = (x * uiWidth - uiWidth * 0.5f);
		
		// Left sides shift by half the width, so the same corner maps to x 1280 with Side.Left.
		if (side == UIAnchor.Side.BottomLeft || side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.Left)
			newX += (uiWidth * 0.5f);
		else if(side == UIAnchor.Side.BottomRight || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.Right)
			newX -= (uiWidth * 0.5f);

		float newY = (y * uiHeight - uiHeight * 0.5f);

		if (side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.Top)
			newY -= (uiHeight * 0.5f);
		else if(side == UIAnchor.Side.BottomLeft || side == UIAnchor.Side.BottomRight || side == UIAnchor.Side.Bottom)
			newY += (uiHeight * 0.5f);
		
		Vector3 newPos = new Vector3(newX, newY, 0);
        return newPos;
    }

    /// <summary>
    /// Inverse of the above, but returns viewport fractions rather than pixels: (640,360) with
    /// width 1280, height 720 and Center gives (1,1).
    /// </summary>
    public static Vector3 ConvertNguiToMousePosition(UIRoot root, Vector3 input, UIAnchor.Side side = UIAnchor.Side.Center)
    {
        float uiHeight = root.manualHeight;
        float uiWidth = uiHeight * Screen.width / (Screen.height);

		float x = (input.x / uiWidth + 0.5f);					// 0 - 1
		if (side == UIAnchor.Side.BottomLeft || side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.Left)
			x -= 0.5f;
		else if(side == UIAnchor.Side.BottomRight || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.Right)
			x += 0.5f;

        float y = (input.y / uiHeight + 0.5f);
		
		if (side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.Top)
			y -= 0.5f;
		else if(side == UIAnchor.Side.BottomLeft || side == UIAnchor.Side.BottomRight || side == UIAnchor.Side.Bottom)
			y += 0.5f;

        Vector3 pos = new Vector3(x, y, 0);
        return pos;
    }

	/// <summary>
	/// Widgets, inactive ones included, whose names lack "C_" turn gray when on, or red or white
	/// when off; each keeps its alpha, and colliders switch off when on.
	/// </summary>
	public static void GrayOutObject(GameObject go, bool on, bool existcollider = true)
	{
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        
		foreach (UIWidget child in widgets)
		{
			if(!child.name.Contains ("C_"))
			{
				if (on)
				{
					child.color = ConvertColor(Constants.LABEL_COLOR_GRAY, child.alpha);
				}
				else
				{
					if(child.name.Contains ("RED"))
                    {
                        child.color = ConvertColor(Constants.LABEL_COLOR_RED, child.alpha);
                    }
                    else
                    {
                        child.color = ConvertColor(Constants.LABEL_COLOR_WHITE, child.alpha);
                    }
				}
			}
		}

        if(existcollider)
        {
            BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider child in colliders)
            {
                if (on)
                {
                    child.enabled = false;
                }
                else
                {
                    child.enabled = true;
                }
            }
        }
	}

	/// <summary>
	/// Targets the last child sprite whose name contains "btn_", else go itself; size and color
	/// pairs not listed, such as BIG with YELLOW, leave the sprite name unchanged.
	/// </summary>
	public static void GrayOutButton(GameObject go, ButtonSize size ,ButtonColor color)
	{
		UISprite[] sprites = go.GetComponentsInChildren<UISprite>(true);

		GameObject buttonTarget = go;
		foreach (UISprite child in sprites)
		{
			if(child.spriteName.Contains("btn_"))
			{
				buttonTarget = child.gameObject;
			}
		}
		
		UISprite button = buttonTarget.GetComponent<UISprite>();
		switch (size)
		{
			case ButtonSize.BIG :
			{
				if(color == ButtonColor.GRAY)
					button.spriteName = "btn_big_gray";
				if(color == ButtonColor.RED)
					button.spriteName = "btn_big_red";
				if(color == ButtonColor.BLUE)
					button.spriteName = "btn_big_blue";
				if(color == ButtonColor.GREEN)
					button.spriteName = "btn_big_green";
				break;
			}
			
			case ButtonSize.MIDDLE :
			{
				if(color == ButtonColor.GRAY)
					button.spriteName = "btn_middle_gray";
				if(color == ButtonColor.RED)
					button.spriteName = "btn_middle_red";
				if(color == ButtonColor.BLUE)
					button.spriteName = "btn_middle";
				if(color == ButtonColor.YELLOW)
					button.spriteName = "btn_middle_yellow";
				break;
			}
			
			case ButtonSize.SMALL :
			{
				if(color == ButtonColor.GRAY)
					button.spriteName = "btn_small_gray";
				if(color == ButtonColor.RED)
					button.spriteName = "btn_small_red";
				if(color == ButtonColor.BLUE)
					button.spriteName = "btn_small_blue";
				break;
			}
		}
			
		// Colliders are disabled only for GRAY; every other color enables them.
		BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider>(true);
		foreach (BoxCollider child in colliders)
		{
			if(color == ButtonColor.GRAY)
				child.enabled = false;
			else
				child.enabled = true;
		}
	}

	public static void AlphaObject(GameObject go, float alpha)
	{
		// Without includeInactive, inactive children keep their alpha.
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget child in widgets)
		{
			child.alpha =alpha;
		}
	}

	private static Color ConvertColor(Color color, float alpha)
	{
		Color newColor = new Color(color.r, color.g, color.b, alpha);
		return newColor;
	}

    /// <summary>
    /// Empty input or a zero date gives the current local time; otherwise dashes become slashes and
    /// DateTime.Parse uses the current culture, throwing on unparsable text.
    /// </summary>
    public static DateTime ConvertTime(string serverTime)
    {
        if (String.IsNullOrEmpty(serverTime))
            return DateTime.Now;

        if(serverTime.Contains("0000-00-00"))
            return DateTime.Now;

        string text = serverTime.Replace("-", "/");
        return DateTime.Parse(text);
    }

    public static string ConvertToServerTime(DateTime time)
    {
        // Uses the culture's default format, so the result depends on the device locale.
        return time.ToString().Replace("/", "-");
    }

    /// <summary>
    /// Rounds up to whole seconds: 125.2 becomes 126, giving "02" and "06"; minutes above 99 get
    /// more digits.
    /// </summary>
    public static string[] ConvertTimer(float _time)
    {
        int sumTime = Mathf.CeilToInt(_time);
        int minute = sumTime / 60;
        int second = sumTime % 60;
        return new string[] { minute.ToString("D2"), second.ToString("D2") };
    }

    public static string IntString(int i)
    {
        //본	: 12345678
        //변경	: 12,345,678
        char[] cTemp = i.ToString().ToCharArray();
        // Fewer than four characters need no separator.
        if (cTemp.Length < 4)
            return i.ToString();

        string stTemp = string.Empty;

        // Builds the digits reversed with a comma after every third: 1234567 gives "765,432,1",
        // which the second loop reverses to "1,234,567".
        for (int n = 0; n < cTemp.Length; n++)
        {
            stTemp += cTemp[cTemp.Length - 1 - n].ToString();
            // The last-index check keeps a comma off the front, so 123456 gives "123,456".
            if (n % 3 == 2 && n != cTemp.Length - 1)
            {
                stTemp += ",";
            }
        }

        string newStTemp = string.Empty;
        char[] newCTemp = stTemp.ToCharArray();
        for (int n = 0; n < newCTemp.Length; n++)
        {
            newStTemp += newCTemp[newCTemp.Length - 1 - n].ToString();
        }

        return newStTemp;
    }

    public static string IntString(float f)
    {
        // The cast truncates toward zero, so 1999.9 gives "1,999".
        return IntString((int)f);
    }
}
