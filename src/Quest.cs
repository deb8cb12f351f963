/*
 * Pays out Google Play Games quest rewards. When a completed quest has a claimable milestone, the
 * milestone is claimed and its reward bytes are decoded into one 32-bit increment per configured
 * reward. Each increment is applied to its linked player preference right away, then onReward is
 * raised with the quest and the reward list. On Amazon builds no handler is registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using AndroidPlugin;

public class Quest : MonoBehaviour {
	[Header("UNE FOIS EN PRODUCTION, ne rien enlever, modifier ou déplacer, l'ordre est important")]
    public List<A> recompenseA;
    public List<B> recompenseB;

	public event Action<GameServices.Quests.Quest, List<incrementable>> onReward = (q, l) => { };

	[Serializable]
	public abstract class incrementable
	{
		public int increment;

        public abstract void apply();
	}
	[Serializable]
    public class A: incrementable
    {
        public ScriptFieldPlayerPreference pref;
		public override void apply(){
			pref.f.val += increment;
		}
    }

	[Serializable]
	public class B: incrementable
	{
        public ScriptFieldPlayerPreferenceTransaction pref;
		public override void apply(){
			pref.f.val += increment;
		}
	}



	void Start () {
		if (Core.IsAmazon())
		{
			return;
		}
        CollectionEventManager.eventGameServices_onQuestCompleted += completed;
	}

	void OnDestroy () {
		CollectionEventManager.eventGameServices_onQuestCompleted -= completed;
	}
	
	/// <summary>
	/// Claims first and only then applies the decoded reward. onReward therefore sees increments
	/// that were just set from this milestone.
	/// </summary>
	void completed(GameServices.Quests.Quest quest) {
		if (quest.state == GameServices.Quests.Quest.State.Completed && quest.currentMilestone.state == GameServices.Quests.Milestone.State.claimable)
		{
			GameServices.Quests.claim(quest.id, quest.currentMilestone.milestoneId);
            data = quest.currentMilestone.reward;
			onReward(quest, recompenses);
		}
	}

	List<incrementable> recompenses{
		get{
            List<incrementable> li = new List<incrementable>();
            foreach (A a in recompenseA)
            {
                li.Add(a);
            }
            foreach (B b in recompenseB)
            {
                li.Add(b);
            }

			return li;
		}	
	}

    public byte[] data{
        get{
            // Four bytes per reward, from BitConverter in platform byte order. For example, A =
            // [5] and B = [2] give 8 bytes: 5 at offset 0 and 2 at offset 4.
            byte[] ret = new byte[(recompenseA.Count + recompenseB.Count) * 4];

            int i = 0;
            foreach (incrementable inc in recompenses)
            {
                foreach (byte b in BitConverter.GetBytes(inc.increment))
                {
                    ret[i++] = b;
                }
            }
            return ret;
        }
        set{
            int i = 0;
            // Setting data also applies each increment, so it is a payout and not a plain store. A
            // reward array shorter than four bytes per reward throws partway, after the earlier
            // rewards were already applied.
            foreach (incrementable inc in recompenses)
            {
                inc.increment = BitConverter.ToInt32(value, i);
                inc.apply();
                i += 4;
            }
        }
    }
}
