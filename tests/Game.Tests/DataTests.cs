using ShipRooms;
using Xunit;
using ZenveVio.FullSerializer;
using ZenveVio.Validation;

public class DataTests
{
    [Fact]
    public void RoomIDField_RoundTripsThroughTheGamesSerializer()
    {
        fsSerializer lSerializer = SerializerConstructor.GetSerializer();
        RoomIDField lField = null;

        lSerializer.TryDeserialize(fsJsonParser.Parse("{\"$version\":\"RoomIDField.v1\",\"m_Guid\":\"cockpit-01\"}"), ref lField).AssertSuccessWithoutWarnings();
        Assert.Equal("cockpit-01", lField.Guid);

        fsData lData;
        lSerializer.TrySerialize(lField, out lData).AssertSuccess();
        RoomIDField lCopy = null;
        lSerializer.TryDeserialize(fsJsonParser.Parse(fsJsonPrinter.CompressedJson(lData)), ref lCopy).AssertSuccess();
        Assert.Equal("cockpit-01", lCopy.Guid);

        Assert.True(lSerializer.TryDeserialize(fsJsonParser.Parse("{\"$version\":\"RoomIDField.v0\",\"m_Guid\":\"x\"}"), ref lCopy).Failed);
    }

    [Fact]
    public void Validator_RejectsANullNotNullField()
    {
        ValidationResult lResult = Validator.Validate(new RoomIDField());

        Assert.False(lResult.Valid);
        Assert.Contains("m_Guid", lResult.Log);
    }
}
