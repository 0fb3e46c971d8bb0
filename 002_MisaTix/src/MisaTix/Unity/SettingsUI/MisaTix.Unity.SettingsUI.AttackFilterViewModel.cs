/*
 * Connects an AttackFilter settings object to twelve RelationshipFilterViewModel children, one for
 * each attack outcome such as miss, hit, stun or repair. Binding and unbinding go through the
 * children one by one in the same order.
 */
using UnityEngine;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
    public class AttackFilterViewModel : DataBindingBase<AttackFilter>
    {
        public RelationshipFilterViewModel collide;
        public RelationshipFilterViewModel critical;
        public RelationshipFilterViewModel deflect;
        public RelationshipFilterViewModel degrapple;
        public RelationshipFilterViewModel grapple;
        public RelationshipFilterViewModel graze;
        public RelationshipFilterViewModel hit;
        public RelationshipFilterViewModel miss;
        public RelationshipFilterViewModel ram;
        public RelationshipFilterViewModel repair;
        public RelationshipFilterViewModel splash;
        public RelationshipFilterViewModel stun;

        protected override void BindData()
        {
            // Each child receives the AttackFilter member with the matching name; degrapple takes
            // DeGrapple. Every field must be assigned, because calling Bind on a null child
            // throws.
            miss.Bind(mData.Miss);
            graze.Bind(mData.Graze);
            hit.Bind(mData.Hit);
            critical.Bind(mData.Critical);
            splash.Bind(mData.Splash);
            repair.Bind(mData.Repair);
            stun.Bind(mData.Stun);
            collide.Bind(mData.Collide);
            deflect.Bind(mData.Deflect);
            ram.Bind(mData.Ram);
            grapple.Bind(mData.Grapple);
            degrapple.Bind(mData.DeGrapple);
        }

        protected override void UnBindData()
        {
            // Releases the same twelve children in the same order as BindData. What each child
            // held is left to the child view model to release.
            miss.UnBind();
            graze.UnBind();
            hit.UnBind();
            critical.UnBind();
            splash.UnBind();
            repair.UnBind();
            stun.UnBind();
            collide.UnBind();
            deflect.UnBind();
            ram.UnBind();
            grapple.UnBind();
            degrapple.UnBind();
        }

        /// <summary>
        /// There is nothing to subscribe to at this level, so both delegate overrides stay empty
        /// and mirror each other.
        /// </summary>
        protected override void AddDelegates()
        {

        }

        protected override void RemoveDelegates()
        {

        }
    }
}
