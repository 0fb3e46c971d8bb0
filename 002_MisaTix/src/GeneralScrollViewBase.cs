/*
 * Fills a scroll view with one pooled card per item from a context object and rebuilds it on
 * request. RefreshView acts only when the context reports a change: it despawns every card, spawns
 * and binds fresh ones through the subclass's InitializeCard, runs the OnRefreshView hook and
 * resets the scroll position. Subclasses decide how a card is bound and what layout follows.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using PathologicalGames;

public abstract class GeneralScrollViewBase<T1, T2> : MonoBehaviour
    where T2 : IGeneralScrollViewContext<T1>
{
    public Transform prefItemCard;
    public UIScrollView cardScrollView;
    public SpawnPool cardSpawnPool;
    public T2 context;

    private bool _refreshView = false;

    protected abstract GeneralScrollViewCardBase InitializeCard(Transform spawnedTrans, T1 item);

    protected abstract void OnRefreshView();

    /// <summary>
    /// An empty item list leaves no cards; each card is refreshed right after it is bound.
    /// </summary>
    protected virtual void CreateCards()
    {
        foreach (T1 item in context.items)
        {
            Transform addedCard = cardSpawnPool.Spawn(prefItemCard.transform);

            GeneralScrollViewCardBase card = InitializeCard(addedCard, item);
            card.Refresh();
        }
    }

    [ContextMenu("RefreshView")]
    public void RefreshView()
    {
        if (context.hasChanged)
        {
            this.LogD("Context Has Changed");
            _refreshView = true;

            this.Clear();
            // The position is reset both before and after rebuilding, since the content size
            // changes in between.
            cardScrollView.ResetPosition();

            this.CreateCards();
            this.OnRefreshView();

            cardScrollView.ResetPosition();
        }
    }

    [ContextMenu("Dump Context Items")]
    public void DumpContextItems()
    {
        this.LogD(string.Format("Context Count: {0}", context.items.Count()));
        foreach (T1 item in context.items)
        {
            this.LogD(item.ToString());
        }
    }

    public virtual void Clear()
    {
        cardSpawnPool.DespawnAll();
    }

    protected virtual void Awake()
    {
        // Falls back to a pool among the children when none is assigned in the inspector.
        if (!cardSpawnPool)
        {
            cardSpawnPool = GetComponentInChildren<SpawnPool>();
        }
    }

    protected virtual void OnEnable()
    {

    }

    protected virtual void OnDisable()
    {
        Resources.UnloadUnusedAssets();
    }

    IEnumerator RefreshViewCoroutine()
    {
        while (true)
        {
            yield return 1;
            if (_refreshView)
            {
                this.Clear();

                this.CreateCards();
                this.OnRefreshView();

                cardScrollView.ResetPosition();
                _refreshView = false;

                yield return 1;
            }
        }
    }
}
