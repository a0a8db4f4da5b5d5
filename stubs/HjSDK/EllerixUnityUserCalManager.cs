// Stand-in for the user calorie manager of the IMI/Hj SDK (HjSDK.Data; outside code, not available here).
using System.Collections.Generic;

namespace HjSDK.Data
{
    public class EllerixUnityUserCalManager
    {
        public class DayCalories
        {
            public float totalSportEnergy;
        }

        private static EllerixUnityUserCalManager instance;
        private readonly Dictionary<int, DayCalories> days = new Dictionary<int, DayCalories>();
        private int playId = -1;

        public static EllerixUnityUserCalManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EllerixUnityUserCalManager();
                }
                return instance;
            }
        }

        public void setPlayId(int id)
        {
            playId = id;
        }

        // The record of a day: nothing here adds energy, so a day no one has written to reads 0.
        public DayCalories GetCol(int day)
        {
            DayCalories col;
            if (!days.TryGetValue(day, out col))
            {
                col = new DayCalories();
                days.Add(day, col);
            }
            return col;
        }
    }
}
