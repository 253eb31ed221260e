/*
 * Declares exception types that only forward a message and an optional inner exception to
 * Exception and carry no extra data, so callers tell failures apart by type alone. Each derives
 * directly from Exception, so none catches another: a handler for GeneralBluetoothException does
 * not receive BluetoothNotSwitchedOnException, and CharacteristicsNotDiscovered and
 * CharacteristicsNotDiscoveredException are separate types. The [Serializable] types add the
 * protected constructor that serialization uses to rebuild them from a SerializationInfo; the
 * others lack it.
 */
using System;
using System.Runtime.Serialization;

namespace MobileControls.Common.Utils
{
    /// <summary>
    /// Like each type before GeneralApiClientException, it has no [Serializable] attribute or
    /// serialization constructor.
    /// </summary>
    public class NoInternetException : Exception
    {
        /// <summary>
        /// Leaves InnerException null.
        /// </summary>
        public NoInternetException(string message) : base(message)
        {

        }

        /// <summary>
        /// Keeps the wrapped exception as InnerException so its type and stack trace stay available
        /// to whoever catches this one.
        /// </summary>
        public NoInternetException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// A separate type from PermissionException; a handler for one does not catch the other.
    /// </summary>
    public class NoAccessException : Exception
    {
        public NoAccessException(string message) : base(message)
        {

        }

        public NoAccessException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    public class ItemNoLongerExistsException : Exception
    {
        public ItemNoLongerExistsException(string message) : base(message)
        {

        }

        public ItemNoLongerExistsException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// Unrelated to DeviceNotConnectedException and MtuTimeoutException by inheritance; each must
    /// be caught on its own.
    /// </summary>
    public class DeviceDidNotReplyException : Exception
    {
        public DeviceDidNotReplyException(string message) : base(message)
        {

        }

        public DeviceDidNotReplyException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }


    public class TokenFetchException : Exception
    {
        public TokenFetchException(string message) : base(message)
        {

        }

        public TokenFetchException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    public class SystemBrowserNotAvailableException : Exception
    {
        public SystemBrowserNotAvailableException(string message) : base(message)
        {

        }

        public SystemBrowserNotAvailableException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }


    /// <summary>
    /// Differs from CharacteristicsNotDiscoveredException only in name and serializability, yet the
    /// two are distinct types, so code throwing one and catching the other never meets.
    /// </summary>
    public class CharacteristicsNotDiscovered : Exception
    {
        public CharacteristicsNotDiscovered(string message) : base(message)
        {

        }

        public CharacteristicsNotDiscovered(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    public class PeerRemovedBondException : Exception
    {
        public PeerRemovedBondException(string message) : base(message)
        {

        }

        public PeerRemovedBondException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    public class MtuTimeoutException : Exception
    {
        public MtuTimeoutException(string message) : base(message)
        {

        }

        public MtuTimeoutException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// Distinct from both characteristics-discovery exceptions.
    /// </summary>
    public class CouldNotDiscoverServicesException : Exception
    {
        public CouldNotDiscoverServicesException(string message) : base(message)
        {

        }

        public CouldNotDiscoverServicesException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }


    public class BluetoothNotSwitchedOnException : Exception
    {
        public BluetoothNotSwitchedOnException(string message) : base(message)
        {

        }

        public BluetoothNotSwitchedOnException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
    
    public class DeviceNotConnectedException : Exception
    {
        public DeviceNotConnectedException(string message) : base(message)
        {

        }

        public DeviceNotConnectedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// Separate from ReadWriteCharacteristicException, so a failure thrown as this type bypasses
    /// handlers for that one.
    /// </summary>
    public class CharacteristicFailedWriteException : Exception
    {
        public CharacteristicFailedWriteException(string message) : base(message)
        {

        }

        public CharacteristicFailedWriteException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    public class PermissionException : Exception
    {
        public PermissionException(string message) : base(message)
        {

        }

        public PermissionException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// First of the [Serializable] types; each from here on pairs the attribute with a protected
    /// deserialization constructor.
    /// </summary>
    [Serializable]
    public class GeneralApiClientException : Exception
    {
        public GeneralApiClientException(string message) : base(message)
        {

        }

        public GeneralApiClientException(string message, Exception innerException) : base(message, innerException)
        {

        }

        /// <summary>
        /// Rebuilds the message and inner exception from data saved by Exception; the type declares
        /// no fields, so nothing else is restored.
        /// </summary>
        protected GeneralApiClientException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {

        }
    }

	[Serializable]
    public class CharacteristicsNotDiscoveredException : Exception
    {
        public CharacteristicsNotDiscoveredException(string message) : base(message)
        {
        }

        public CharacteristicsNotDiscoveredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Any field added to this type would need saving in GetObjectData and restoring here,
        /// since the base constructor restores only Exception's own data.
        /// </summary>
        protected CharacteristicsNotDiscoveredException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }

	/// <summary>
	/// Carries only text; any detail about the file must go in the message or inner exception.
	/// </summary>
	[Serializable]
    public class FirmwareFileNotValidException : Exception
    {
        public FirmwareFileNotValidException(string message) : base(message)
        {
        }

        public FirmwareFileNotValidException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected FirmwareFileNotValidException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }

	/// <summary>
	/// Shares nothing with BluetoothNotSwitchedOnException, PeerRemovedBondException or the other
	/// types here beyond the common Exception base, so catching it is not a catch-all for them.
	/// </summary>
	[Serializable]
    public class GeneralBluetoothException : Exception
    {
        public GeneralBluetoothException(string message) : base(message)
        {
        }

        public GeneralBluetoothException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected GeneralBluetoothException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }

	/// <summary>
	/// Distinct from the built-in ArgumentNullException and NullReferenceException; handlers for
	/// those do not catch it.
	/// </summary>
	[Serializable]
    public class ObjectIsNullException : Exception
    {
        public ObjectIsNullException(string message) : base(message)
        {
        }

        public ObjectIsNullException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ObjectIsNullException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }

	[Serializable]
    public class ReadWriteCharacteristicException : Exception
    {
        public ReadWriteCharacteristicException(string message) : base(message)
        {
        }

        public ReadWriteCharacteristicException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ReadWriteCharacteristicException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }

	/// <summary>
	/// Unrelated to the built-in ArgumentOutOfRangeException, so handlers for that type do not
	/// catch it.
	/// </summary>
	[Serializable]
    public class ResultOutOfRangeException : Exception
    {
        public ResultOutOfRangeException(string message) : base(message)
        {
        }

        public ResultOutOfRangeException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ResultOutOfRangeException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }


}
