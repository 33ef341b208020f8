/*
 * Holds one activity's fixed type, its settable state, open and close times and remaining-time
 * trigger, and maps the state to localized text.
 */
namespace Assets.Src.SG.M.MStagedActivity.Domain
{
    using Assets.Src.Core.Common;
    using Assets.Src.SG.Server.Enum;
    using Assets.Src.SG.System.Domain;
    using System;

    internal class StagedActivity
    {
        private ActivityType mType;

        /// <summary>
        /// The type is set only here and has no setter, so it cannot change later.
        /// </summary>
        public StagedActivity(ActivityType type)
        {
            this.mType = type;
        }

        public ActivityType Type
        {
            get
            {
                return this.mType;
            }
        }

        public ActivityState State { get; set; }

        public string StateDesc
        {
            get
            {
                // The key joins a fixed prefix to the state's GetName() result, and the looked-up
                // value is cast to string.
                return (string)Local.Ins["STAGED_ACTIVITY_NAME_" + this.State.GetName()];
            }
        }

        public long OpenTime { get; set; }

        public long CloseTime { get; set; }

        public TimeTrigger RemainTimeTrigger { get; set; }
    }
}
