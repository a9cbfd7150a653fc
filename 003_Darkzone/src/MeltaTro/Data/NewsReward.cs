/*
 * Game data built from a NewsRewardMold: keeps its uid as UniqueId and its reward converted
 * through the Reward cast; a null mold casts to null.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data{
  public class NewsReward : GameData{
    
    public NewsReward(string type, string subtype) : base(type, subtype){}
    
    public NewsReward(NewsRewardMold mold) : this(mold.type, mold.subtype)
    {
      this.UniqueId = mold.uid;
      this.Reward = (Reward)mold.reward;
    }

    public long UniqueId { get; set; }
    public Reward Reward { get; set; }

    public static explicit operator NewsReward(NewsRewardMold mold)
    {
      return mold == null ? null : new NewsReward(mold);
    }
  }
}
