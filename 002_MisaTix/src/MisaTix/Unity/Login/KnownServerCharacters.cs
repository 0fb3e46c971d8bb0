/*
 * Fills a scrollable NGUI grid with one pooled character card per known character on a server, and
 * can empty the grid again. Each card's toggle is wired to a caller-supplied callback. Component
 * references are cached once by Initialize, which Awake runs and ClearList also runs on demand.
 */
using PathologicalGames;
using UnityEngine;
using MisaTix.Library;

namespace MisaTix.Unity.Login
{

[RequireComponent(typeof(UIGrid), typeof(SpawnPool))]
public class KnownServerCharacters : MonoBehaviour
{

    public CharacterCell prefCharacterCard;
    /// <summary>
    /// Copied onto the toggleGroup of every spawned card.
    /// </summary>
    public int characterCardToggleGroup = 0;

    private UIScrollView _scrollView;
    private UIGrid _grid;
    private SpawnPool _cardPool;
    private Transform _prefCardTrans;
    private Transform _gridTrans;
    private bool _isInitialized = false;

    /// <summary>
    /// Returns all previously spawned cards to the pool before spawning, so calling it again for
    /// another server replaces the list. Relies on Initialize having already run.
    /// </summary>
    public void ShowServerAccounts(sbyte serverId, EventDelegate.Callback onCardSelectionChanged)
    {
        _scrollView.ResetPosition();
        _cardPool.DespawnAll();
        
        foreach (var entry in TibProxy.accountManager.KnownServerCharacters(serverId))
        {
            var newCard = _cardPool.Spawn(_prefCardTrans, _gridTrans);
            newCard.transform.localPosition = Vector3.zero;
            var newCell = newCard.GetComponent<CharacterCell>();
            newCell.toggleGroup = characterCardToggleGroup;
            EventDelegate.Add(newCell.toggle.onChange, onCardSelectionChanged);
            newCell.Initialize(entry);
        }

        // The grid is repositioned after all cards exist, and the scroll view is reset again so it
        // fits the new content.
        _grid.Reposition();
        _scrollView.ResetPosition();
    }

    public void ClearList()
    {
        // Unlike ShowServerAccounts, this initializes on demand, so it works even if Awake has not
        // yet run.
        if (!_isInitialized)
        {
            Initialize();
        }
        
        _scrollView.ResetPosition();
        _cardPool.DespawnAll();
        _grid.Reposition();
        _scrollView.ResetPosition();
        // Also asks the grid to lay itself out again on its next update.
        _grid.repositionNow = true;
        
    }
    
    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        if (!_isInitialized)
        {
            _scrollView = NGUITools.FindInParents<UIScrollView>(this.gameObject);
            _grid = GetComponent<UIGrid>();
            _cardPool = GetComponent<SpawnPool>();
            _prefCardTrans = prefCharacterCard.transform;
            _gridTrans = _grid.transform;
            _isInitialized = true;
        }
    }
}


}
