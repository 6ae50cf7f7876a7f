using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    ///   <para>Allow you to change keyboard return key to appropriate type in some platform, which xamarin don't do yet. This is not supported standard in any platform</para>
    ///   <para>Android: Use this for setting ReturnKey inside Entry.</para>
    /// </summary>
    public class ReturnKeyEffect : RoutingEffect
    {
        public string ReturnKeyType { get; set; }

        /// <summary>
        /// The effect is resolved by this exact "group.name" string. A platform effect must be
        /// exported under the same id, or the effect does nothing.
        /// </summary>
        public ReturnKeyEffect() : base("DraneVel.ReturnKeyEffect")
        {
        }
    }
}
