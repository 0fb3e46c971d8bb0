using System.Text;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Anything in a sector the client lists. Set decodes the server data, each subclass after
    /// its base.
    /// </summary>
    public abstract class Entity
    {
        private readonly IGameState _state;
        private readonly int _id;
        private RelationType _relation = RelationType.Neutral;

        protected Entity(IGameState state, int id)
        {
            _state = state;
            _id = id;
        }

        public IGameState State
        {
            get { return _state; }
        }

        public int ID
        {
            get { return _id; }
        }

        /// <summary>
        /// As the server sees it from the own player; Neutral until set.
        /// </summary>
        public RelationType Relation
        {
            get { return _relation; }
        }

        public abstract EntityType Type { get; }
        public abstract string Title { get; }
        public abstract string SubTitle { get; }
        public abstract void AppendName(StringBuilder sb, bool markup);

        /// <summary>
        /// A tap opens the entity's details.
        /// </summary>
        public virtual void OnClick()
        {
            ShowDetail();
        }

        public virtual void OnLongPress()
        {
            OnClick();
        }

        protected void ShowDetail()
        {
            State.UI.Show(new ShowEntityDetailEventArgs(State, this));
        }

        /// <summary>
        /// The relation byte comes first.
        /// </summary>
        internal protected virtual void Set(IByteBuffer input)
        {
            _relation = (RelationType)input.Get();
        }
    }
}
