// Stand-in for UnityEngine.RectTransformUtility (Unity engine): screen points are taken as world x/y of
// an overlay canvas (the camera argument is ignored).
namespace UnityEngine
{
	public class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			Vector2 vLocal;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out vLocal) && rect.rect.Contains(vLocal);
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			if (Object.IsNull(rect))
			{
				localPoint = Vector2.zero;
				return false;
			}
			Vector3 vLocal = rect.ToLocal(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			localPoint = new Vector2(vLocal.x, vLocal.y);
			return true;
		}
	}
}
