/*
 * Base classes for the banners in the notification list. Each time a banner is enabled, the
 * subclass builds its text in SetName, the full banner is shown, and a sound plays unless the
 * current time event is DayStart. The show and hide buttons and OnClick switch between the
 * collapsed button and the full banner, while clicking the banner itself runs the subclass's
 * ClickBanner. CheckCondition asks the panel's helper registered for the concrete type whether the
 * condition has cleared, then either has the panel destroy the entry or re-enables it.
 * NotificationAgent ties a banner to one teacher or student, and clicking it selects and tracks
 * that person.
 */
using UnityEngine;

namespace Notification {
    public abstract class Notification : MonoBehaviour {

        protected string words;
        public GameObject btnShow;
        public GameObject banner;
        public UIButton bannerBtn;
        public UIButton btnHide;
        public UILabel txtNotification;

        protected virtual void Start() {

            this.bannerBtn.onClick.Add(new EventDelegate(this.ClickBanner));

            btnShow.GetComponent<UIButton>().onClick.Add(
                new EventDelegate(ShowBanner));

            btnHide.GetComponent<UIButton>().onClick.Add(
                new EventDelegate(HideBanner));

        }

        protected virtual void OnEnable()
        {
            SetName();
            // OnEnable runs on every activation, including CheckCondition and SetAgent, so the
            // text is rebuilt and the banner is expanded each time.
            ShowBanner();
            Audio();
        }

        private void Audio()
        {
            // Notifications raised during the DayStart event appear silently.
            if (!TimeManager.instance.currentEvent.Equals(SchoolEventType.DayStart))
            {
                UISoundManager.instance.Play(UISoundManager.instance.notification, 0.25f);
            }
        }

        protected abstract void SetName();
        protected abstract void ClickBanner();

        private void ShowBanner() {
            txtNotification.text = words;
            btnShow.gameObject.SetActive(false);
            banner.gameObject.SetActive(true);
        }

        private void HideBanner() {
            btnShow.gameObject.SetActive(true);
            banner.gameObject.SetActive(false);
        }

        private bool IsDone() {

            // The lookup uses the runtime type, so a subclass that has no entry in the panel's
            // dictionary throws KeyNotFoundException here.
            return PanelManager.instance.notificationPanel.notifications[this.GetType()].helper.isDone();
        }

        public void CheckCondition() {
            if (IsDone()) {
                PanelManager.instance.notificationPanel.DestroyEntry(this);
            }
            else {
                gameObject.SetActive(true);
            }
        }

        private void OnClick() {
            // In NGUI, touch ID -2 is the right mouse button: a right-click deactivates the whole
            // notification without destroying it, and any other click toggles the banner.
            if (UICamera.currentTouchID == -2) {
                gameObject.SetActive(false);
            }
            else if (bannerBtn.gameObject.activeSelf) {
                HideBanner();
            }
            else {
                ShowBanner();
            }
        }

        /// <summary>
        /// The label is written at once as well as stored, because SetAgent enables the object (and
        /// ShowBanner runs) before the agent text exists.
        /// </summary>
        public void SetWords(string words) {
            this.words = words;
            txtNotification.text = words;
        }

        /// <summary>
        /// When this returns true, AddNotification reuses an existing instance instead of adding
        /// another one.
        /// </summary>
        public abstract bool ThereCanOnlyBeOne();

        /// <summary>
        /// AddNotification calls this hook on a reused single instance; the base version does
        /// nothing.
        /// </summary>
        public virtual void ResetNotificationOnAdd()
        {

        }

    }

    public abstract class NotificationAgent : Notification {

        protected SchoolAgent agent;

        public virtual void SetAgent(SchoolAgent agent) {
            this.agent = agent;
            // Activating first runs OnEnable (a no-op SetName, ShowBanner and the sound), and only
            // then does SetAgentText fill the label through SetWords.
            gameObject.SetActive(true);
            SetAgentText(agent);
        }

        protected abstract void SetAgentText(SchoolAgent agent);

        protected sealed override void ClickBanner() {

            //Select this teacher
            Teacher t = agent as Teacher;
            if (agent is Teacher) {
                // The banner selects and tracks only an agent still present in its manager's list;
                // otherwise the click does nothing.
                if (TeacherManager.instance.teachers.Contains(t)) {
                    SchoolAgentUI.SelectTeacher(t);
                    PlanarCameraController.instance.StartTracking(agent.transform);
                }
            }
            else if (agent is Student) {
                Student s = agent as Student;
                if (StudentManager.instance.students.Contains(s)) {
                    // A Student that is neither a Pineapple nor a Child is not selected, but the
                    // camera still tracks it.
                    if (agent is Pineapple) {
                        SchoolAgentUI.SelectPineapple(agent as Pineapple);
                    }
                    else if (agent is Child) {
                        SchoolAgentUI.SelectChild(agent as Child);
                    }
                    PlanarCameraController.instance.StartTracking(agent.transform);
                }
            }

        }

        /// <summary>
        /// Left empty because the text comes from SetAgentText.
        /// </summary>
        protected sealed override void SetName() {
            
        }

        public override bool ThereCanOnlyBeOne() {
            return false;
        }

    }

}
