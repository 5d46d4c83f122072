using System.Linq;
using Xunit;
using static MideFen.Intergration.MapGoogleAPI;

namespace MideFen.Intergration.Tests
{
    /// <summary>
    /// MapGoogleAPI's jobs against the stand-in map service.
    /// </summary>
    [Collection("Stub")]
    public class MapGoogleAPITests
    {
        /// <summary>
        /// Shared origin for every distance test, so expected metres depend on these two values.
        /// </summary>
        private static readonly LatLng Bangkok = new LatLng { Lat = "13.7445", Lng = "100.5400" };

        private static DistanceResponse DistanceFromBangkok(string key, params LatLng[] destinations)
        {
            return GetDistance(new DistanceRequest { OriginLatLng = Bangkok, DestinationLatLng = destinations.ToList() }, key);
        }

        [Fact]
        public void GetDistanceKeepsDestinationOrder()
        {
            // An empty key argument is expected to fall back to the configured key, which here is
            // test-key.
            var response = DistanceFromBangkok("",
                new LatLng { Lat = "18.7877", Lng = "98.9931" }, new LatLng { Lat = "16.4322", Lng = "102.8236" }, new LatLng { Lat = "7.8804", Lng = "98.3923" });
            Assert.True(response.Result, response.ErrorMessage);
            Assert.EndsWith("&key=test-key", response.RequestURL);
            // Metres in destination order; a 1 km window keeps the check from hanging on exact
            // floating-point results.
            var expected = new[] { 584565, 386538, 692930 };
            Assert.Equal(3, response.Distances.Count);
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.InRange(response.Distances[i].value, expected[i] - 1000, expected[i] + 1000);
            }
        }

        [Fact]
        public void GetDistanceKeyArgumentBadAndEmptyDestinations()
        {
            var response = DistanceFromBangkok("own-key", new LatLng { Lat = "north", Lng = "east" }, new LatLng { Lat = "13.8030", Lng = "100.5530" });
            Assert.EndsWith("&key=own-key", response.RequestURL);
            Assert.Equal(new[] { "-", "6.7 km" }, response.Distances.Select(distance => distance.text));
            Assert.Equal(0, response.Distances[0].value);
            // A request with no destinations at all is expected to give Result false.
            Assert.False(DistanceFromBangkok("").Result);
        }

        [Fact]
        public void GetAmphurTakesBothPaths()
        {
            // Outside Bangkok, the amphur is read from administrative_area_level_2 and the tambon
            // from locality. The Bangkok point below takes the sublocality path instead.
            var province = GetAmphur(new AmphurRequest { Lat = "18.79", Lng = "98.99" });
            Assert.Equal(new[] { "อำเภอเมืองเชียงใหม่", "ตำบลช้างคลาน" }, new[] { province.AmphurName, province.DistrictName });
            var bangkok = GetAmphur(new AmphurRequest { Lat = "13.75", Lng = "100.54" });
            Assert.Equal(new[] { "เขตปทุมวัน", "แขวงลุมพินี" }, new[] { bangkok.AmphurName, bangkok.DistrictName });
        }

        [Fact]
        public void GetAmphurByAdministrativeAreaLevel2AndGetProvince()
        {
            var amphur = GetAmphurByAdministrativeAreaLevel2(new AmphurRequest { Lat = "16.43", Lng = "102.82" });
            Assert.Equal(new[] { "อำเภอเมืองขอนแก่น", "ตำบลในเมือง" }, new[] { amphur.AmphurName, amphur.DistrictName });
            Assert.Equal("ภูเก็ต", GetProvince(new ProvinceRequest { Lat = "7.88", Lng = "98.39" }).ProvinceName);
        }

        [Fact]
        public void PointFarFromEveryPlaceGivesResultFalse()
        {
            var far = new ProvinceRequest { Lat = "10.0", Lng = "104.0" };
            Assert.False(GetAmphur(far).Result);
            Assert.False(GetAmphurByAdministrativeAreaLevel2(far).Result);
            Assert.False(GetProvince(far).Result);
        }
    }
}
