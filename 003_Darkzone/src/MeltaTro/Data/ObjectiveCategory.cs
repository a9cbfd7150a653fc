/*
 * Game data holding a category name copied from an ObjectiveCategoryMold, along with its type and
 * subtype; casting a null mold returns null.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data{
  public class ObjectiveCategory : GameData{
    
    public ObjectiveCategory(string type, string subtype) : base(type, subtype){}
    
    public ObjectiveCategory(ObjectiveCategoryMold mold) : this(mold.type, mold.subtype)
    {
      this.Name = mold.name;
    }

    public string Name { get; set; }

    public static explicit operator ObjectiveCategory(ObjectiveCategoryMold mold)
    {
      return mold == null ? null : new ObjectiveCategory(mold);
    }
  }
}
