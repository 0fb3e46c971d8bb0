/*
 * Represents a crate holding an amount of one resource. Set reads the resource type and the amount
 * after the base crate fields, and Title shows both.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    public class CargoResource : CargoEntity
    {
        private ResourceType _resource;
        /// <summary>
        /// Zero until Set runs, so before that Title shows 0 and the resource type's zero value.
        /// </summary>
        private int _amount;

        public CargoResource(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Cargo_Resources; }
        }

        /// <summary>
        /// E.g. "25 Gas".
        /// </summary>
        public override string Title
        {
            get { return _amount + " " + _resource; }
        }

        public override string SubTitle
        {
            get { return "<Resources>"; }
        }

        public ResourceType Resource
        {
            get { return _resource; }
        }

        /// <summary>
        /// After the base: resource byte and amount int.
        /// </summary>
        internal protected override void Set(IByteBuffer input)
        {
            base.Set(input);
            // The resource byte must be read before the int amount; swapping the two reads would
            // mix up both values.
            _resource = (ResourceType)input.Get();
            _amount = input.GetInt();
        }
    }
}
