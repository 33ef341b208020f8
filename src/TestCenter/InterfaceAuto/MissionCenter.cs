/*
 * Queues missions and runs them later in one batch; each type argument T gets its own pair of
 * static queues.
 */
using System.Collections.Generic;

namespace TestCenter.InterfaceAuto 
{
    public class MissionCenter<T>
    {

        public static Queue<T_Mission<T>> t_MissionQueue = new Queue<T_Mission<T>>();

        public static Queue<Int_T_Mission<T>> int_T_MissionQueue = new Queue<Int_T_Mission<T>>();

        public static void AddMission(T_Mission<T> m)
        {
            MissionCenter<T>.t_MissionQueue.Enqueue(m);
        }

        public static void AddMission(Int_T_Mission<T> m)
        {
            MissionCenter<T>.int_T_MissionQueue.Enqueue(m);
        }

        public static void RunMission()
        {
            // All T_Mission entries run before any Int_T_Mission entry, and a mission added to the
            // queue being drained during the run also runs in this call.
            while (MissionCenter<T>.t_MissionQueue.Count != 0)
            {
                T_Mission<T> t_mission = MissionCenter<T>.t_MissionQueue.Dequeue();
                // An exception from Run stops the batch and leaves the remaining missions queued.
                t_mission.Run();
            }

            while (MissionCenter<T>.int_T_MissionQueue.Count != 0)
            {
                Int_T_Mission<T> int_T_mission = MissionCenter<T>.int_T_MissionQueue.Dequeue();
                int_T_mission.Run();
            }   
        }
    }
}
