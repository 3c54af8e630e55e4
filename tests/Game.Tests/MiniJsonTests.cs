using System.Collections.Generic;
using BrivaRo.MiniJSON;
using Xunit;

public class MiniJsonTests
{
    [Fact]
    public void Deserialize_GivesLongsDoublesAndNestedCollections()
    {
        Dictionary<string, object> lRoot = (Dictionary<string, object>)Json.Deserialize("{\"count\":3,\"rate\":0.5,\"list\":[1,{\"name\":\"a\"}],\"none\":null,\"on\":true}");

        Assert.IsType<long>(lRoot["count"]);
        Assert.IsType<double>(lRoot["rate"]);
        List<object> lList = (List<object>)lRoot["list"];
        Assert.Equal(1L, lList[0]);
        Assert.Equal("a", ((Dictionary<string, object>)lList[1])["name"]);
        Assert.Null(lRoot["none"]);
        Assert.Equal(true, lRoot["on"]);

        Assert.Equal("{\"count\":3,\"rate\":0.5}", Json.Serialize(new Dictionary<string, object> { { "count", 3 }, { "rate", 0.5 } }));
        Assert.Null(Json.Deserialize("{\"broken\":"));
        Assert.Same(Json.Deserialize("[]").GetType(), EvneDor.MiniJSON.Json.Deserialize("[]").GetType());
    }
}
