/*
 * Handles production queues: the base constructor gets the key "production_queue", Create returns
 * an empty ProductionQueueMold, and Convert casts a mold through ProductionQueueMold to
 * ProductionQueue for the data layer.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class ProductionQueueMoldCreator : MoldCreator<ProductionQueueMold>
    {
        public ProductionQueueMoldCreator() : base("production_queue") { }
        public override ProductionQueueMold Create() { return new ProductionQueueMold(); }
        public override GameData Convert(JsonGameMold mold) { return (ProductionQueue)(ProductionQueueMold)mold; }
        public override Type GetMoldClassType() { return typeof(ProductionQueueMold); }
    }
}
