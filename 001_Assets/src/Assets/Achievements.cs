/*
 * Turns game milestones into platform achievement unlocks. A single shared instance offers one
 * method per achievement, and each passes its fixed identifier to Achieve, which hands it to the
 * integration manager.
 */
namespace Assets
{
    /// <summary>
    /// The game's achievements, unlocked through the platform integration when it has any.
    /// </summary>
    public class Achievements
    {
        /// <summary>
        /// The static initializer creates this, so inst is set before any caller can read it.
        /// </summary>
        public static Achievements inst = new Achievements();

        /// <summary>
        /// With no integration manager the unlock is simply dropped, so any Achieve method can be
        /// called offline. Nothing here records or filters repeated unlocks.
        /// </summary>
        void Achieve(string name)
        {
            if (IntegrationManager.inst != null)
            {
                IntegrationManager.inst.SetAchievement(name);
            }
        }

        public void AchieveFirstHamlet() { Achieve("FIRST_HAMLET"); }
        public void AchieveFirstVillage() { Achieve("FIRST_VILLAGE"); }
        public void AchieveFirstTown() { Achieve("FIRST_TOWN"); }
        public void AchieveFirstCity() { Achieve("FIRST_CITY"); }
        public void AchieveFirstHumbleKingdom() { Achieve("FIRST_HUMBLE_KINGDOM"); }
        public void AchieveFirstThrivingKingdom() { Achieve("FIRST_THRIVING_KINGDOM"); }
        public void AchieveFirstDignifiedKingdom() { Achieve("FIRST_DIGNIFIED_KINGDOM"); }
        public void AchieveFirstMagnificentKingdom() { Achieve("FIRST_MAGNIFICENT_KINGDOM"); }
        public void AchieveFirstKingdomOfTheGods() { Achieve("FIRST_KINGDOM_OF_THE_GODS"); }
        public void AchieveFirstOgreKill() { Achieve("FIRST_OGRE_KILL"); }
    }
}
