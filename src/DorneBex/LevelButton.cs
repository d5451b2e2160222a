/*
 * Level map button that shows either the level title or a lock, tweens for the player's current
 * level and adds the avatar markers from its base class. Progress is compared with the level
 * index: lower indices are open, an equal index is the current level and higher ones are locked.
 */
using UnityEngine;

namespace DorneBex
{
    public class LevelButton : AbstractPlayerMarkerButton
    {
#region Fields and Properties
        [SerializeField] private UILabel m_LevelLabel;
        [SerializeField] private UISprite m_LockSprite;
        [SerializeField] private UITweener m_Tweener;
        [SerializeField] private Transform m_AnimatedObject;

        private Level m_Level;

        public Level Level { get { return m_Level; } set { m_Level = value; } }
#endregion

#region Unity Callbacks and Properties
        public void Init(Level in_Level)
        {
            m_Level = in_Level;

            // Example: Progress 5 locks level 6 and above, while level 5 is the current one and
            // lower levels are open.
            bool isLocked = PlayerData.Instance.Progress < m_Level.Index;
            if (isLocked)
            {
                m_LockSprite.gameObject.SetActive(true);

                // Locked buttons don't play their click animations.
                foreach (UIPlayAnimation uiPlayAnimation in GetComponents<UIPlayAnimation>())
                {
                    uiPlayAnimation.enabled = false;
                }
            }

            m_LockSprite.enabled = isLocked;
            m_LevelLabel.enabled = !isLocked;

            EnableTweener();

            m_LevelLabel.text = m_Level.LevelTitle;

            InitMarker(in_Level);
        }

        public void OnClick()
        {
            if (PlayerData.Instance.Progress < m_Level.Index)
            {
                // A locked level opens a separate menu without changing ActiveLevel; the button's
                // transform is passed to the menu in both cases.
                Menus.Instance.Show(MenuType.LevelLogged, new Transform[] { transform });
            }

            else
            {
                PlayerData.Instance.ActiveLevel = m_Level.Index;

                Menus.Instance.Show(MenuType.Level, new Transform[] { transform });
            }
        }

        public void DisableTweener()
        {
            m_Tweener.enabled = false;
        }

        public void EnableTweener()
        {
            // Only changes the tweener while the animated object is at scale one, so a button in
            // mid-animation keeps its state; only the current level's button gets its tweener
            // enabled.
            if (m_AnimatedObject.localScale == Vector3.one)
            {
                m_Tweener.enabled = PlayerData.Instance.Progress == m_Level.Index;
            }
        }
#endregion        
    }
}
