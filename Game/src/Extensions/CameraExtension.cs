using UnityEngine;

	static class CameraExtension
	{
		/// <summary>
		/// The algorithm increase or decrease scale when aspect ratio decreases or increases from 16:9
		/// Each 0.1 unit increase or decrease in ratio, change one unit in size
		/// </summary>
		/// <param name="a">The alpha component.</param>
		const float Distance = 1f;
		/// <summary>
		/// For 16:9, difference is 0 and effect is -1, so the size is 5. For 4:3 (ratio 1.333),
		/// difference is 0.444 and effect is (int)4.44 - 1 = 3, so the size is 5 + 3 * 0.444, about
		/// 6.33.
		/// </summary>
		public static void SetCameraScale(this Camera a)
		{

			var minRatio = 16f / 9f;

			float ratio =  (float)Screen.width / (float)Screen.height;

			float difference = minRatio - ratio;

			// The cast truncates toward zero, so the size changes only in steps of 0.1 of the
			// ratio.
			int effect = (int)(difference * 10) - 1;

			a.orthographicSize = 5f + (effect * difference);
		}

        public static Vector2 GetWorldSize(this Camera a)
        {
            // Viewport corners are taken at a depth of 1, so for a perspective camera the result
            // is the size at that distance.
            return a.ViewportToWorldPoint(new Vector3(1f, 1f, 1f)) - a.ViewportToWorldPoint(new Vector3(0f, 0f, 1f));
        }

        public static Vector3 GetWorldCenter(this Camera a)
        {
            return a.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 1f));
        }
    }
