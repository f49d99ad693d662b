/*
 * Exposes the protected m_BlockingMask so callers can set which layers block raycasts.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class UIGraphicRaycaster : GraphicRaycaster
{
	public void SetLayerMask(LayerMask m)
	{
		m_BlockingMask = m;
	}
}
