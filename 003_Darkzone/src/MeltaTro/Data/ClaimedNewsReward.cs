/*
 * Client-side game data built from a ClaimedNewsRewardMold: type and subtype go to the base
 * constructor, news_reward becomes NewsReward, and casting a null mold yields null.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data{
  public class ClaimedNewsReward : GameData{
    
    public ClaimedNewsReward(string type, string subtype) : base(type, subtype){}
    
    public ClaimedNewsReward(ClaimedNewsRewardMold mold) : this(mold.type, mold.subtype)
    {
      this.NewsReward = mold.news_reward;
    }

    public long NewsReward { get; set; }

    public static explicit operator ClaimedNewsReward(ClaimedNewsRewardMold mold)
    {
      return mold == null ? null : new ClaimedNewsReward(mold);
    }
  }
}
