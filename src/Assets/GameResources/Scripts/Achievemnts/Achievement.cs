/*
 * Abstract base for a named achievement that subclasses load from and store to an IStats source,
 * report as done or not, and announce through eChanged when they call changed(); the empty default
 * delegate lets changed() fire with no subscribers.
 */
using UnityEngine;

    public abstract class Achievement 
    {
        private string _name = "Achievement_X";
        public delegate void AchievementEventHandler(Achievement achievement);

        public event AchievementEventHandler eChanged = delegate(Achievement a) { };

        public abstract void saveToSteam(IStats steamStats);
        public abstract void setFromSteam(IStats steamStats);
        public abstract bool isDone();

        public string getName()
        {
            return this._name;
        }

        protected void setName(string n)
        {
            this._name = n;
        }

        public void changed()
        {
            this.eChanged(this);
        }
    }
