/*
 * Builds a colour-coded list of player names for one UILabel, grouped as friends, then enemies,
 * then neutrals. UpdatePlayerNames keeps each player in exactly one of three sets that persist
 * between calls, dropping anyone not in the latest list. It then writes names until a shared line
 * limit is reached and summarises the rest as "... N more". The colour codes are encoded once in
 * Awake, and the spawn and despawn callbacks reset the sets and the label.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Client;
using UnityEngine;

namespace MisaTix.Unity.Map
{
    [RequireComponent(typeof (UILabel))]
    public class SectorPlayerList : MonoBehaviour
    {
        public int depth
        {
            get { return _label.depth; }
            set { _label.depth = value; }
        }

        public float alpha
        {
            get { return _label.alpha; }
            set { _label.alpha = value; }
        }

        public bool debug;
        public UICamera mapCamera;
        public Color friend;
        public Color neutral;
        public Color enemy;
        /// <summary>
        /// The limit is shared by all three groups, because one counter runs through every loop.
        /// </summary>
        public int maxLinesPerRelation = 4;

        //Cached values
        private UILabel _label;
        private string _text;
        private readonly HashSet<ClientPlayer> _friendPlayers = new HashSet<ClientPlayer>();
        private readonly HashSet<ClientPlayer> _neutralPlayers = new HashSet<ClientPlayer>();
        private readonly HashSet<ClientPlayer> _enemyPlayers = new HashSet<ClientPlayer>();
        private string _neutralColor;
        private string _enemyColor;
        private string _friendColor;

        public void UpdatePlayerNames(IEnumerable<ClientPlayer> players)
        {
            _label.text = string.Empty;
            var asArray = players.ToArray();

            // Intersecting first drops players who left the sector while keeping the ones already
            // held.
            _friendPlayers.IntersectWith(asArray);
            _neutralPlayers.IntersectWith(asArray);
            _enemyPlayers.IntersectWith(asArray);

            foreach (var player in asArray)
            {
                // Moves each player into the set for its current relation. A relation outside
                // these three cases leaves the player in whichever set already held it.
                switch (player.Relation)
                {
                    case RelationType.FRIEND:
                        if (!_friendPlayers.Contains(player)) _friendPlayers.Add(player);
                        if (_neutralPlayers.Contains(player)) _neutralPlayers.Remove(player);
                        if (_enemyPlayers.Contains(player)) _enemyPlayers.Remove(player);
                        break;
                    case RelationType.Neutral:
                        if (_friendPlayers.Contains(player)) _friendPlayers.Remove(player);
                        if (!_neutralPlayers.Contains(player)) _neutralPlayers.Add(player);
                        if (_enemyPlayers.Contains(player)) _enemyPlayers.Remove(player);
                        break;
                    case RelationType.Enemy:
                        if (_friendPlayers.Contains(player)) _friendPlayers.Remove(player);
                        if (_neutralPlayers.Contains(player)) _neutralPlayers.Remove(player);
                        if (!_enemyPlayers.Contains(player)) _enemyPlayers.Add(player);
                        break;
                }
            }

            var sb = new StringBuilder(100);
            var cnt = 0;
            foreach (var player in _friendPlayers)
            {
                if (cnt >= maxLinesPerRelation)
                {
                    var count = _friendPlayers.Count - cnt;
                    if (count <= 0)
                    {
                        break;
                    }

                    sb.AppendFormat("\n... {0} more", count);
                    if (_enemyPlayers.Count > 0 || _neutralPlayers.Count > 0) sb.AppendLine();
                    break;
                }

                // NGUI's bracketed colour code goes before each name. A newline follows only while
                // more lines are allowed.
                sb.AppendFormat("[{0}]{1}", _friendColor, player.Name);
                cnt++;
                if (cnt < maxLinesPerRelation) sb.AppendLine();
            }

            var enemyStart = cnt;
            foreach (var player in _enemyPlayers)
            {
                if (cnt >= maxLinesPerRelation)
                {
                    // Counts enemies not yet written. With a limit of 4, three friends and two
                    // enemies, the first enemy brings the count to 4 and the second gives "... 1
                    // more".
                    var count = _enemyPlayers.Count - (cnt - enemyStart);
                    if (count > 0)
                    {
                        sb.AppendFormat("\n... {0} more", count);
                    }

                    if (_neutralPlayers.Count > 0) sb.AppendLine();
                    break;
                }

                sb.AppendFormat("[{0}]{1}", _enemyColor, player.Name);
                cnt++;
                if (cnt < maxLinesPerRelation) sb.AppendLine();
            }

            var neutralStart = cnt;
            foreach (var player in _neutralPlayers)
            {
                if (cnt >= maxLinesPerRelation)
                {
                    var count = _neutralPlayers.Count - (cnt - neutralStart);
                    if (count <= 0) break;
                    sb.AppendLine();
                    sb.AppendFormat("\n... {0} more", count);
                    break;
                }

                sb.AppendFormat("[{0}]{1}", _neutralColor, player.Name);
                cnt++;
                if (cnt < maxLinesPerRelation) sb.AppendLine();
            }

            _label.text = sb.ToString();
        }

        private void OnEnable()
        {
            if (!string.IsNullOrEmpty(_text))
            {
                _label.text = _text;
            }
        }

        private void Awake()
        {
            // Encoded once, so later changes to the public colours do not affect text.
            _neutralColor = NGUIText.EncodeColor(neutral);
            _enemyColor = NGUIText.EncodeColor(enemy);
            _friendColor = NGUIText.EncodeColor(friend);
            _label = GetComponent<UILabel>();
        }

        private void OnSpawned()
        {
            _text = string.Empty;
            _label.text = string.Empty;

            _friendPlayers.Clear();
            _neutralPlayers.Clear();
            _enemyPlayers.Clear();
        }

        private void OnDespawned()
        {
            _text = string.Empty;
            _label.text = string.Empty;

            _friendPlayers.Clear();
            _neutralPlayers.Clear();
            _enemyPlayers.Clear();
        }
    }
}
