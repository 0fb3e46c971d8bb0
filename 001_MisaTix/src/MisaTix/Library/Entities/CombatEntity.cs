using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Entity with a hull that can be attacked.
    /// </summary>
    public abstract class CombatEntity : Entity
    {
        private int _hull;
        private bool _grappled;
        private bool _stunned;

        protected CombatEntity(IGameState state, int id) : base(state, id)
        {
        }

        public abstract int MaxHull { get; }

        public int Hull
        {
            get { return _hull; }
        }

        public bool Grappled
        {
            get { return _grappled; }
        }

        public bool Stunned
        {
            get { return _stunned; }
        }

        private bool IsFriendly
        {
            get { return Relation == RelationType.SELF || Relation == RelationType.FRIEND; }
        }

        /// <summary>
        /// Own and friendly entities open their details; on others a tap toggles attack, and
        /// stopping the attack also stops following.
        /// </summary>
        public override void OnClick()
        {
            if (IsFriendly)
            {
                ShowDetail();
            }
            else if (State.MyAttackTarget == this)
            {
                State.DoAttack(null);
                if (State.MyFollowTarget == this)
                {
                    State.DoFollow(null);
                }
            }
            else
            {
                State.DoAttack(this);
            }
        }

        /// <summary>
        /// Own and friendly entities open their details; others are attacked.
        /// </summary>
        public override void OnLongPress()
        {
            if (IsFriendly)
            {
                ShowDetail();
            }
            else if (State.MyAttackTarget != this)
            {
                State.DoAttack(this);
            }
        }

        /// <summary>
        /// After the base: hull short, grappled and stunned flags.
        /// </summary>
        internal protected override void Set(IByteBuffer input)
        {
            base.Set(input);
            _hull = input.GetShort();
            _grappled = input.GetBool();
            _stunned = input.GetBool();
        }
    }
}
