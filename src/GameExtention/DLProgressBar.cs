/*
 * Shows download progress as a percentage label and a fill bar, and hides its body after a short
 * delay when the progress ends.
 */
using UnityEngine;
using System.Collections;

namespace GameExtention {
	public class DLProgressBar : MonoBehaviour {
		[SerializeField] private GameObject body;
		[SerializeField] private UILabel progresslabel;
		[SerializeField] private UIBasicSprite progressbar;
		[SerializeField, MyRangeAttribute(0f, 1f)] private float waittime = 0.25f;

		public bool IsActive {
			get { return body.activeSelf; }
			set { body.SetActive(value); }
		}

		public void ProgressUpdate(int count, int maxcount) {

			// Divides by maxcount - 1, so count 4 of maxcount 5 gives 1, shown as 100.00%; a
			// maxcount of 0 or 1 uses 1 as the divisor.
			float _per = (float)count / Mathf.Max(maxcount - 1, 1);
			if(progresslabel != null) {
				progresslabel.text = _per.ToString("0.00%");
			}
			if(progressbar != null) {
				progressbar.fillAmount = _per;
			}
		}

		public Coroutine ProgressEnd() {
			return StartCoroutine(IProgressEnd());
		}

		private IEnumerator IProgressEnd() {
			yield return new WaitForSeconds(waittime);
			this.IsActive = false;
		}

	}
}
