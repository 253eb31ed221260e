/*
 * Deep-copies an object by serializing it to JSON with Json.NET and back; only serialized members
 * survive.
 */
using Newtonsoft.Json;

namespace MobileControls.Common.Utils
{
    public static class JsonCloneExtension
    {
        public static T Clone<T>(this T instance)
        {
            var instanceDeSerialised
                 = JsonConvert.SerializeObject(instance);
            return JsonConvert.DeserializeObject<T>(instanceDeSerialised);
        }
    }
}
