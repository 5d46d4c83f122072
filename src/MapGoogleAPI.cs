/*
 * Calls the Google Distance Matrix and Geocoding web services over HTTP and reduces their JSON
 * into small result objects. Each public static method builds a request URL from
 * Configurator.ApiGoogleUrl and an API key. It then performs a blocking GET, deserializes the body
 * into private classes that mirror the JSON, and copies selected fields into its response object.
 * Response objects start with Result set to true. Any exception during the request or parsing is
 * caught, which sets Result to false and stores the message in ErrorMessage, so callers check
 * Result instead of catching. The three geocoding methods send the same reverse-geocode request in
 * Thai and differ only in which address components they read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using System.Net;
using System.IO;
using MideFen.DataAccess.Object;

namespace MideFen.Intergration
{
    public class MapGoogleAPI
    {

        /// <summary>
        /// Public because it is both deserialized from a Distance Matrix element and returned to
        /// callers in DistanceResponse.Distances, where status is copied from the enclosing
        /// element.
        /// </summary>
        public class Distance
        {
            public string status { get; set; }
            public string text { get; set; }
            public int value { get; set; }
        }
        /// <summary>
        /// Duration, Element, Row and Parent mirror the Distance Matrix JSON: Parent holds one row
        /// per origin, and each row holds one element per destination in request order.
        /// </summary>
        private class Duration
        {
            public string text { get; set; }
            public int value { get; set; }
        }
        private class Element
        {
            public Distance distance { get; set; }
            public Duration duration { get; set; }
            public string status { get; set; }
        }
        private class Row
        {
            public Element[] elements { get; set; }
        }
        private class Parent
        {
            public string[] destination_addresses { get; set; }
            public string[] origin_addresses { get; set; }
            public Row[] rows { get; set; }
            public string status { get; set; }
        }


        /// <summary>
        /// Result is set to false only by the catch in GetDistance. Distances stays null when the
        /// body is empty or when an exception occurs before the list is built.
        /// </summary>
        public class DistanceResponse
        {
            public DistanceResponse()
            {
                this.Result = true;
            }
            public bool Result { get; set; }
            public List<Distance> Distances { get; set; }
            /// <summary>
            /// Stored after the key is appended, so it contains the API key.
            /// </summary>
            public string RequestURL { get; set; }
            public string ResponseFromURL { get; set; }
            public string ResponseText { get; set; }
            public string ErrorMessage { get; set; }
            public string DestinationAddress { get; set; }
            public string OriginAddress { get; set; }
        }

        public class LatLng
        {
            public string Lat { get; set; }
            public string Lng { get; set; }
        }

        /// <summary>
        /// DestinationLatLng needs at least one point; with an empty list the [0] lookup in
        /// GetDistance throws and the call returns Result false.
        /// </summary>
        public class DistanceRequest
        {
            public LatLng OriginLatLng { get; set; }
            public List<LatLng> DestinationLatLng { get; set; }
        }

        /// <summary>
        /// A non-empty Key overrides Configurator.ApiGoogleKey, and language is passed through
        /// unchanged. The origin and every destination go into one request, and Distances gets one
        /// entry per element of the first row, in destination order.
        /// </summary>
        public static DistanceResponse GetDistance(DistanceRequest obj,string Key="",string language="us-en")
        {

            DistanceResponse result = new DistanceResponse();
            try
            {
                // For origin (13.7, 100.5) and destinations (13.8, 100.6) and (14.0, 100.9), this
                // gives origins=13.7,100.5&destinations=13.8,100.6, and the loop below appends
                // |14.0,100.9.
                string url = Configurator.ApiGoogleUrl + "distancematrix/" + string.Format("json?mode=driving&language=" + language + "&origins={0},{1}&destinations={2},{3}", obj.OriginLatLng.Lat, obj.OriginLatLng.Lng, obj.DestinationLatLng[0].Lat,obj.DestinationLatLng[0].Lng);
                // The loop starts at index 1 because index 0 is already in the format string; with
                // a single destination it adds nothing.
                if (obj.DestinationLatLng.Count() > 0)
                {
                    for (int i = 1; i < obj.DestinationLatLng.Count(); i++)
                    {
                        url = url + "|" + obj.DestinationLatLng[i].Lat + "," + obj.DestinationLatLng[i].Lng;
                    }
                }
                if (!string.IsNullOrEmpty(Key))
                {
                    url = url + "&key=" + Key;
                }
                else
                {
                    url = url + "&key=" + Configurator.ApiGoogleKey;
                }

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                result.RequestURL = url;
                // GetResponse blocks, and throws WebException for an error HTTP status, which the
                // catch turns into Result false.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    string responseText = sr.ReadToEnd();

                    result.ResponseText = responseText;

                    if (!string.IsNullOrEmpty(responseText))
                    {
                        Parent distances = JsonConvert.DeserializeObject<Parent>(responseText);
                        // Only the first destination and origin addresses are kept, even when
                        // several destinations were sent.
                        result.DestinationAddress = distances.destination_addresses[0];
                        result.OriginAddress = distances.origin_addresses[0];
                        result.Distances = new List<Distance>();

                        // Only rows[0] is read, which matches the single origin in the request.
                        foreach(Element dis in distances.rows[0].elements)
                        {
                            if (dis.status == "OK")
                            {
                                result.Distances.Add(new Distance { status = dis.status, text = dis.distance.text, value = dis.distance.value });
                            }
                            else
                            {
                                // A non-OK element has no distance object, so placeholder text -
                                // with value 0 keeps the list aligned one-to-one with the
                                // destinations.
                                result.Distances.Add(new Distance { status = dis.status, text = "-", value =0});
                            }
                            
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.ErrorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// This class and the ones below mirror the Geocoding JSON. Json.NET matches their
        /// lowercase names to the keys and reads the numeric lat and lng values into strings.
        /// </summary>
        private class GoogleGeoCodeResponse
        {
            public string status { get; set; }
            public results[] results { get; set; }
        }

        private class results
        {
            public string formatted_address { get; set; }
            public geometry geometry { get; set; }
            public string[] types { get; set; }
            public address_component[] address_components { get; set; }
        }

        private class geometry
        {
            public string location_type { get; set; }
            public location location { get; set; }

        }
        private class location
        {
            public string lat { get; set; }
            public string lng { get; set; }
        }

        private class address_component
        {
            public string long_name { get; set; }
            public string short_name { get; set; }
            public string[] types { get; set; }

        }

        /// <summary>
        /// AmphurName and DistrictName stay null when the body is empty. Once a body arrives they
        /// are reset to empty strings, so an empty value means no matching component was found.
        /// </summary>
        public class AmphurResponse
        {
            public AmphurResponse()
            {
                this.Result = true;
            }
            public bool Result { get; set; }
            public string AmphurName { get; set; }
            public string DistrictName { get; set; }
            public string ErrorMessage { get; set; }
            public string RequestURL { get; set; }
            public string ResponseFromURL { get; set; }
        }

        public class AmphurRequest
        {
            public string Lat { get; set; }
            public string Lng { get; set; }

        }

        /// <summary>
        /// Reverse-geocodes the point in Thai and picks the amphur and district names in one of two
        /// ways. It uses the first locality result when that result has more than three address
        /// components, and otherwise falls back to the first result of a broader set of types.
        /// </summary>
        public static AmphurResponse GetAmphur(AmphurRequest obj)
        {
            AmphurResponse result = new AmphurResponse();
            try
            {
                string url = Configurator.ApiGoogleUrl + "geocode/" + string.Format("json?latlng={0},{1}&language=th", obj.Lat, obj.Lng);
                // The request is sent to RequestURL, which carries the key.
                result.RequestURL = url + "&key=" + Configurator.ApiGoogleKey;
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(result.RequestURL);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    string responseText = sr.ReadToEnd();
                    result.ResponseFromURL = responseText;
                    if (!string.IsNullOrEmpty(responseText))
                    {
                        result.AmphurName = "";
                        result.DistrictName = "";
                        GoogleGeoCodeResponse obResult = JsonConvert.DeserializeObject<GoogleGeoCodeResponse>(responseText);
                        // A result qualifies only if it carries both the locality and political
                        // tags.
                        List<results> obLocalityResults = obResult.results.Where(p => p.types.Contains("locality") && p.types.Contains("political")).ToList();
                        // A locality result with three or fewer components is treated like no
                        // locality result at all and sends control to the fallback branch.
                        if (obLocalityResults.Count > 0 && obLocalityResults[0].address_components.Count() > 3)
                        {
                            // Every component is visited without breaking, so if several match,
                            // the last one sets the name.
                            foreach (address_component obAddress in obLocalityResults[0].address_components)
                            {
                                if (obAddress.types.Contains("administrative_area_level_2") && obAddress.types.Contains("political"))
                                {
                                    result.AmphurName = obAddress.long_name;
                                    // When the level-2 name contains แขวง, it is cut to start at
                                    // the first เขต and keep the rest. For a 12-character name
                                    // with เขต at index 5, iLength is 7 and the substring keeps
                                    // characters 5 to 11.
                                    if (result.AmphurName.IndexOf("แขวง") >= 0)
                                    {
                                        int iPos = result.AmphurName.IndexOf("เขต");
                                        int iLength = result.AmphurName.Count() - iPos;
                                        result.AmphurName = result.AmphurName.Substring(iPos, iLength);
                                    }
                                }
                                if (obAddress.types.Contains("locality") && obAddress.types.Contains("political"))
                                {
                                    result.DistrictName = obAddress.long_name;
                                }
                            }
                        }
                        else
                        {
                            // Fallback: the first result of any listed type is used; if none
                            // matches, obFallbackResults[0] throws and Result becomes false.
                            List<results> obFallbackResults = obResult.results.Where(p => (p.types.Contains("sublocality_level_2") || p.types.Contains("administrative_area_level_2") || p.types.Contains("route")) || p.types.Contains("street_address")).ToList();

                            // First pass, for AmphurName: components are scanned in order, and the
                            // first sublocality_level_1 or administrative_area_level_2 component
                            // whose name lacks ตำบล is taken.
                            for (int i = 0; i < obFallbackResults[0].address_components.Count(); i++)
                            {
                                foreach (var typekey in obFallbackResults[0].address_components[i].types)
                                {
                                    if (typekey == "sublocality_level_1" || typekey == "administrative_area_level_2")
                                    {

                                        if (obFallbackResults[0].address_components[i].long_name.IndexOf("ตำบล") < 0)
                                        {
                                            result.AmphurName = obFallbackResults[0].address_components[i].long_name;
                                            if (result.AmphurName.IndexOf("แขวง") >= 0)
                                            {
                                                int iPos = result.AmphurName.IndexOf("เขต");
                                                int iLength = result.AmphurName.Count() - iPos;
                                                result.AmphurName = result.AmphurName.Substring(iPos, iLength);
                                            }
                                            // Setting i to the count ends the outer for loop once
                                            // the break leaves the inner foreach, so only the
                                            // first match is kept.
                                            i = obFallbackResults[0].address_components.Count();
                                            break;
                                        }
                                    }
                                }

                            }
                            // Second pass, independent of the first: the first component tagged
                            // sublocality_level_2 or locality becomes DistrictName, with no แขวง
                            // trimming.
                            for (int i = 0; i < obFallbackResults[0].address_components.Count(); i++)
                            {
                                foreach (var typekey in obFallbackResults[0].address_components[i].types)
                                {

                                    if (typekey == "sublocality_level_2" || typekey == "locality")
                                    {
                                        result.DistrictName = obFallbackResults[0].address_components[i].long_name;
                                        i = obFallbackResults[0].address_components.Count();
                                        break;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }


        /// <summary>
        /// Reads only the first geocoding result and takes names straight from its components,
        /// without the locality check or the แขวง trimming used by GetAmphur.
        /// </summary>
        public static AmphurResponse GetAmphurByAdministrativeAreaLevel2(AmphurRequest obj)
        {
            AmphurResponse result = new AmphurResponse();
            try
            {
                string url = Configurator.ApiGoogleUrl + "geocode/" + string.Format("json?latlng={0},{1}&language=th", obj.Lat, obj.Lng);
                result.RequestURL = url + "&key=" + Configurator.ApiGoogleKey;
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(result.RequestURL);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    string responseText = sr.ReadToEnd();
                    result.ResponseFromURL = responseText;
                    if (!string.IsNullOrEmpty(responseText))
                    {
                        result.AmphurName = "";
                        result.DistrictName = "";
                        GoogleGeoCodeResponse obResult = JsonConvert.DeserializeObject<GoogleGeoCodeResponse>(responseText);
                        // An empty results array throws here and ends with Result false. For
                        // components [sublocality_level_2 A, sublocality_level_1 B,
                        // administrative_area_level_2 C], i=0 sets DistrictName A, i=1 sets
                        // AmphurName B, and i=2 overwrites it with C.
                        for (int i = 0; i < obResult.results[0].address_components.Length; i++)
                        {
                            for (int j = 0; j < obResult.results[0].address_components[i].types.Length; j++)
                            {
                                string type = obResult.results[0].address_components[i].types[j];
                                if (type == "administrative_area_level_2" || type == "sublocality_level_1")
                                {
                                    result.AmphurName = obResult.results[0].address_components[i].long_name;
                                    // This break leaves only the type scan of the current
                                    // component; the outer loop continues, so the last matching
                                    // component wins for AmphurName.
                                    break;
                                }
                            }

                            // DistrictName is filled only while it is empty, so the first matching
                            // component wins; a sublocality_level_1 component can set both names.
                            if (string.IsNullOrEmpty(result.DistrictName))
                            {
                                for (int j = 0; j < obResult.results[0].address_components[i].types.Length; j++)
                                {
                                    string type = obResult.results[0].address_components[i].types[j];
                                    if (type == "locality" || type == "sublocality_level_1" || type == "sublocality_level_2")
                                    {
                                        result.DistrictName = obResult.results[0].address_components[i].long_name;
                                        break;
                                    }
                                }
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// Adds nothing to AmphurRequest; GetProvince takes it as its input.
        /// </summary>
        public class ProvinceRequest : AmphurRequest
        {
        }

        public class ProvinceResponse : AmphurResponse
        {
            /// <summary>
            /// The base constructor has already set Result to true, so this assignment repeats it.
            /// </summary>
            public ProvinceResponse()
            {
                this.Result = true;
            }
            public string ProvinceName { get; set; }
        }

        /// <summary>
        /// Reads the first geocoding result and sets ProvinceName from its
        /// administrative_area_level_1 component. AmphurName and DistrictName are only reset to
        /// empty strings and are not filled here.
        /// </summary>
        public static ProvinceResponse GetProvince(ProvinceRequest obj)
        {
            ProvinceResponse result = new ProvinceResponse();
            try
            {
                string url = Configurator.ApiGoogleUrl + "geocode/" + string.Format("json?latlng={0},{1}&language=th", obj.Lat, obj.Lng);
                result.RequestURL = url + "&key=" + Configurator.ApiGoogleKey;
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(result.RequestURL);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    string responseText = sr.ReadToEnd();
                    result.ResponseFromURL = responseText;
                    if (!string.IsNullOrEmpty(responseText))
                    {
                        result.AmphurName = "";
                        result.DistrictName = "";
                        result.ProvinceName = "";
                        GoogleGeoCodeResponse obResult = JsonConvert.DeserializeObject<GoogleGeoCodeResponse>(responseText);
                        for (int i = 0; i < obResult.results[0].address_components.Length; i++)
                        {
                            for (int j = 0; j < obResult.results[0].address_components[i].types.Length; j++)
                            {
                                string type = obResult.results[0].address_components[i].types[j];
                                // The break ends only the type scan, so if several components
                                // carry this type, the last one sets ProvinceName.
                                if (type == "administrative_area_level_1")
                                {
                                    result.ProvinceName = obResult.results[0].address_components[i].long_name;
                                    break;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
    }
}
