/*
 * Runs the model's events. For each event in Entities.model.EventsList it asks EventConditionCheck
 * whether the condition holds and, if so, has EventsRunner apply the action to the shared grid
 * PGGeneralParameters.pg. Init-only events are run by ExecAllInit and all others by the remaining
 * entry points. The capped variants either repeat passes until nothing fires or follow recursive
 * events from target to target, so an action that changes another parameter can trigger that
 * parameter's own events.
 */
using System;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.src.Gui.PropGrid.Events;
using calravia.common.GeneralParameters.src.Gui.PropGrid;

namespace calravia.common.GeneralParameters.Gui.PropGrid.Events
{
    class EventsManager
    {
        /// <summary>
        /// Makes one pass over every event. Actions that change other parameters do not trigger
        /// anything further here.
        /// </summary>
        public static void ExecAll()
        {
            foreach (Event e in Entities.model.EventsList)
            {
                Exec(e);
            }
        }

        /// <summary>
        /// Repeats whole passes while any event fired in the previous pass. A maxCycle of zero or
        /// less sets no cap, while maxCycle 3 allows at most three passes.
        /// </summary>
        public static void ExecAll(int maxCycle)
        {
            bool modifyDetected = false;
            int numCycle = 0;
            do
            {   
                numCycle++;
                modifyDetected = false;
                foreach (Event e in Entities.model.EventsList)
                {
                    modifyDetected |= Exec(e);
                }

                if (!modifyDetected)
                {
                    return;
                }

            }while ( (maxCycle <= 0) || (numCycle < maxCycle) );
        }

        /// <summary>
        /// Makes a single pass over the events whose Origin matches, with no recursion into
        /// targets.
        /// </summary>
        public static void ExecByOrigin(string origin)
        {
            foreach (Event e in Entities.model.EventsList)
            {
                if (e.Origin.Equals(origin))
                {
                    Exec(e);
                }
            }
        }

        public static void ExecByOrigin(string origin, int maxCycle)
        {
            ExecByOrigin(origin, maxCycle, 0);
        }

        /// <summary>
        /// numCycle is the recursion depth. With maxCycle 2, the origin's events run at depth 1 and
        /// a recursive event's target runs at depth 2; the next target's call then returns at depth
        /// 3 without running anything. A maxCycle of zero or less puts no limit on depth.
        /// </summary>
        private static void ExecByOrigin(string origin, int maxCycle,int numCycle)
        {
            numCycle++;
            if ((maxCycle >0) && (numCycle > maxCycle)){
                return;
            }

            foreach (Event e in Entities.model.EventsList)
            {
                if (e.Origin.Equals(origin))
                {
                    bool result = Exec(e);
                    if (result && e.Recursive){
                        ExecByOrigin(e.Target,maxCycle,numCycle);
                    }
                }
            }
        }

        /// <summary>
        /// Makes a single pass over every event whose Origin differs from the given id.
        /// </summary>
        public static void ExecExceptOrigin(string origin)
        {
            foreach (Event e in Entities.model.EventsList)
            {
                if (!e.Origin.Equals(origin))
                {
                    Exec(e);
                }
            }
        }

        /// <summary>
        /// Runs only events not marked OnlyOnInit. It reports true whenever the condition held and
        /// the action was run, whatever EventsRunner returns.
        /// </summary>
        private static bool Exec(Event e)
        {
            //Se la condizione risulta verica viene eseguita l'azione
            if (EventConditionCheck.Check(Entities.model, e))
            {
                if (!e.OnlyOnInit)
                {
                    EventsRunner.Run(PGGeneralParameters.pg, Entities.model, e);

                    //pongo la variabile runEvent del parametro a false
                    //in questo modo evito il ciclo infinito delle proprietà
                    Entities.model.GetParameter(e.Origin).RunEvent = false;

                    return true;
                }
                
            }

            return false;

        }

        /// <summary>
        /// Mirrors Exec for the events marked OnlyOnInit.
        /// </summary>
        private static bool ExecInit(Event e)
        {
            //Se la condizione risulta verica viene eseguita l'azione
            if (EventConditionCheck.Check(Entities.model, e))
            {

                if (e.OnlyOnInit)
                {
                    EventsRunner.Run(PGGeneralParameters.pg, Entities.model, e);

                    //pongo la variabile runEvent del parametro a false
                    //in questo modo evito il ciclo infinito delle proprietà
                    Entities.model.GetParameter(e.Origin).RunEvent = false;

                    return true;
                }
                
            }

            return false;

        }


        /// <summary>
        /// Uses the same repeated passes as ExecAll(maxCycle), restricted to OnlyOnInit events.
        /// </summary>
        public static void ExecAllInit(int maxCycle)
        {
            bool modifyDetected = false;
            int numCycle = 0;
            do
            {
                numCycle++;
                modifyDetected = false;
                foreach (Event e in Entities.model.EventsList)
                {
                    if (e.OnlyOnInit)
                    {
                        modifyDetected |= ExecInit(e);
                    }
                }

                if (!modifyDetected)
                {
                    return;
                }

            } while ((maxCycle <= 0) || (numCycle < maxCycle));
        }

    }
}
