/*
 * Shows one server from the list as a toggle button. Initialize stores the entry and fills both
 * labels. The selected state and the change callbacks go straight through to the UIToggle on the
 * same GameObject, which is fetched on first use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.Login
{
    /// <summary>
    /// A server choice on the login and create-account windows: a toggle (on the same GameObject)
    /// showing one server of the list.
    /// </summary>
    [RequireComponent(typeof(UIToggle))]
    public class ServerSelectButton : MonoBehaviour
    {
        public UILabel nameLabel;
        public UILabel infoLabel;

        private UIToggle _toggle;

        public ServerStatusInfo serverInfo { get; private set; }

        public sbyte serverId
        {
            // Valid only after Initialize, because serverInfo is null until then.
            get { return serverInfo.id; }
        }

        public bool isSelected
        {
            get { return toggle.value; }
            set { toggle.value = value; }
        }

        public List<EventDelegate> onToggleChanged
        {
            get { return toggle.onChange; }
        }

        private UIToggle toggle
        {
            get
            {
                // Fetched lazily, so isSelected and onToggleChanged also work when called before
                // this component's Awake.
                if (_toggle == null)
                {
                    _toggle = GetComponent<UIToggle>();
                }
                return _toggle;
            }
        }

        public void Initialize(ServerStatusInfo info)
        {
            serverInfo = info;
            nameLabel.text = info.name;
            // For example, rules "PvP", players "12" and a closed server give "PvP | 12 | Closed".
            infoLabel.text = string.Format("{0} | {1} | {2}", info.rules, info.players, info.isOpen ? "Open" : "Closed");
        }
    }
}
