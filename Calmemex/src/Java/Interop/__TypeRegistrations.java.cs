/*
 * Resolves Java class names to managed types for two Java packages. Java names use slashes, and
 * '$' for nested classes. RegisterPackages gives TypeManager each package prefix with a converter.
 * Each converter builds its package's name table on its first call, then passes that table and the
 * requested name to Lookup. Lookup asks TypeManager for the managed name paired with the Java name
 * and turns it into a System.Type with Type.GetType. Both tables live in static fields, so all
 * callers share them and they are kept after their first build.
 */
namespace Java.Interop {

	/// <summary>
	/// All members are static, so the tables belong to the class rather than to any instance.
	/// </summary>
	internal class __TypeRegistrations {

		/// <summary>
		/// Table for the "com/twilio/video" prefix, where each entry has the form
		/// "JavaName:ManagedName". It stays null until lookup_com_lorlario_package first runs.
		/// </summary>
		static string[] package_com_lorlario_mappings;
		/// <summary>
		/// Table for the "calmemex/webrtc" prefix, in the same "JavaName:ManagedName" form. It
		/// stays null until lookup_calmemex_webrtc_package first runs.
		/// </summary>
		static string[] package_calmemex_webrtc_mappings;

		/// <summary>
		/// Registers both packages with TypeManager in a single call, which supplies the prefixes
		/// and their converters together.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The prefix array and the converter array are paired by index: "com/twilio/video"
			// goes with lookup_com_lorlario_package, and "calmemex/webrtc" goes with
			// lookup_calmemex_webrtc_package. Adding a package means adding to both arrays at the
			// same position.
			TypeManager.RegisterPackages (new string[]{"com/twilio/video", "calmemex/webrtc"}, new System.Converter<string, System.Type>[]{new System.Converter<string, System.Type>(lookup_com_lorlario_package), new System.Converter<string, System.Type>(lookup_calmemex_webrtc_package)});
		}

		/// <summary>
		/// Shared by both converters. It returns null when TypeManager finds no managed name, and
		/// otherwise returns the Type that Type.GetType gives for that name.
		/// </summary>
		static System.Type Lookup (string[] mappings, string javaType)
		{
			// Searches the given table for javaType. The result is still a managed-name string and
			// not yet a Type.
			var type = TypeManager.LookupTypeMapping (mappings, javaType);
			// A missing mapping gives null instead of an exception, so an unmapped Java name comes
			// back to the caller as unresolved.
			if (type == null) {
				return null;
			}
			// Called with a name that is not assembly-qualified, Type.GetType looks only in the
			// calling assembly and the core library, and it returns null when nothing matches.
			return System.Type.GetType (type);
		}

		/// <summary>
		/// Java nested classes are joined with '$'. Some map to a nested managed type, as
		/// Room$State maps to LorlaRio.Room/State. Others map to a flattened name, as
		/// Participant$State maps to LorlaRio.ParticipantState. Entries are in ordinal order of
		/// the Java name, and a new entry keeps that order.
		/// </summary>
		static System.Type lookup_com_lorlario_package (string klass)
		{
			// The array is allocated only while the field is still null, and later calls reuse it.
			// For example, a lookup of "com/twilio/video/Room" builds the table, and a later
			// lookup of "com/twilio/video/Room$State" finds it already set.
			if (package_com_lorlario_mappings == null)
				package_com_lorlario_mappings = new string[]{
	"com/twilio/video/AudioCodec:LorlaRio.AudioCodec",
	"com/twilio/video/AudioDeviceContext:LorlaRio.AudioDeviceContext",
	"com/twilio/video/AudioFormat:LorlaRio.AudioFormat",
	"com/twilio/video/AudioOptions:LorlaRio.AudioOptions",
	"com/twilio/video/AudioOptions$Builder:LorlaRio.AudioOptions/Builder",
	"com/twilio/video/AudioTrack:LorlaRio.AudioTrack",
	"com/twilio/video/BandwidthProfileMode:LorlaRio.BandwidthProfileMode",
	"com/twilio/video/BandwidthProfileOptions:LorlaRio.BandwidthProfileOptions",
	"com/twilio/video/BaseTrackStats:LorlaRio.BaseTrackStats",
	"com/twilio/video/BuildConfig:LorlaRio.BuildConfig",
	"com/twilio/video/Camera2Capturer:LorlaRio.Camera2Capturer",
	"com/twilio/video/Camera2Capturer$Exception:LorlaRio.Camera2Capturer/Exception",
	"com/twilio/video/CameraCapturer:LorlaRio.CameraCapturer",
	"com/twilio/video/ClientTrackSwitchOffControl:LorlaRio.ClientTrackSwitchOffControl",
	"com/twilio/video/ConnectOptions:LorlaRio.ConnectOptions",
	"com/twilio/video/ConnectOptions$Builder:LorlaRio.ConnectOptions/Builder",
	"com/twilio/video/DataTrack:LorlaRio.DataTrack",
	"com/twilio/video/DataTrackOptions:LorlaRio.DataTrackOptions",
	"com/twilio/video/DataTrackOptions$Builder:LorlaRio.DataTrackOptions/Builder",
	"com/twilio/video/DefaultAudioDevice:LorlaRio.DefaultAudioDevice",
	"com/twilio/video/EncodingParameters:LorlaRio.EncodingParameters",
	"com/twilio/video/G722Codec:LorlaRio.G722Codec",
	"com/twilio/video/H264Codec:LorlaRio.H264Codec",
	"com/twilio/video/IceCandidatePairState:LorlaRio.IceCandidatePairState",
	"com/twilio/video/IceCandidatePairStats:LorlaRio.IceCandidatePairStats",
	"com/twilio/video/IceCandidateStats:LorlaRio.IceCandidateStats",
	"com/twilio/video/IceOptions:LorlaRio.IceOptions",
	"com/twilio/video/IceOptions$Builder:LorlaRio.IceOptions/Builder",
	"com/twilio/video/IceServer:LorlaRio.IceServer",
	"com/twilio/video/IceTransportPolicy:LorlaRio.IceTransportPolicy",
	"com/twilio/video/IsacCodec:LorlaRio.IsacCodec",
	"com/twilio/video/LocalAudioTrack:LorlaRio.LocalAudioTrack",
	"com/twilio/video/LocalAudioTrackPublication:LorlaRio.LocalAudioTrackPublication",
	"com/twilio/video/LocalAudioTrackStats:LorlaRio.LocalAudioTrackStats",
	"com/twilio/video/LocalDataTrack:LorlaRio.LocalDataTrack",
	"com/twilio/video/LocalDataTrackPublication:LorlaRio.LocalDataTrackPublication",
	"com/twilio/video/LocalParticipant:LorlaRio.LocalParticipant",
	"com/twilio/video/LocalTrackPublicationOptions:LorlaRio.LocalTrackPublicationOptions",
	"com/twilio/video/LocalTrackStats:LorlaRio.LocalTrackStats",
	"com/twilio/video/LocalVideoTrack:LorlaRio.LocalVideoTrack",
	"com/twilio/video/LocalVideoTrackPublication:LorlaRio.LocalVideoTrackPublication",
	"com/twilio/video/LocalVideoTrackStats:LorlaRio.LocalVideoTrackStats",
	"com/twilio/video/LogLevel:LorlaRio.LogLevel",
	"com/twilio/video/LogModule:LorlaRio.LogModule",
	"com/twilio/video/NetworkQualityConfiguration:LorlaRio.NetworkQualityConfiguration",
	"com/twilio/video/NetworkQualityLevel:LorlaRio.NetworkQualityLevel",
	"com/twilio/video/NetworkQualityVerbosity:LorlaRio.NetworkQualityVerbosity",
	"com/twilio/video/OpusCodec:LorlaRio.OpusCodec",
	"com/twilio/video/Participant$State:LorlaRio.ParticipantState",
	"com/twilio/video/PcmaCodec:LorlaRio.PcmaCodec",
	"com/twilio/video/PcmuCodec:LorlaRio.PcmuCodec",
	"com/twilio/video/RemoteAudioTrack:LorlaRio.RemoteAudioTrack",
	"com/twilio/video/RemoteAudioTrackPublication:LorlaRio.RemoteAudioTrackPublication",
	"com/twilio/video/RemoteAudioTrackStats:LorlaRio.RemoteAudioTrackStats",
	"com/twilio/video/RemoteDataTrack:LorlaRio.RemoteDataTrack",
	"com/twilio/video/RemoteDataTrackPublication:LorlaRio.RemoteDataTrackPublication",
	"com/twilio/video/RemoteParticipant:LorlaRio.RemoteParticipant",
	"com/twilio/video/RemoteTrackStats:LorlaRio.RemoteTrackStats",
	"com/twilio/video/RemoteVideoTrack:LorlaRio.RemoteVideoTrack",
	"com/twilio/video/RemoteVideoTrackPublication:LorlaRio.RemoteVideoTrackPublication",
	"com/twilio/video/RemoteVideoTrackStats:LorlaRio.RemoteVideoTrackStats",
	"com/twilio/video/Rgba8888Buffer:LorlaRio.Rgba8888Buffer",
	"com/twilio/video/Room:LorlaRio.Room",
	"com/twilio/video/Room$State:LorlaRio.Room/State",
	"com/twilio/video/ScreenCapturer:LorlaRio.ScreenCapturer",
	"com/twilio/video/StatsReport:LorlaRio.StatsReport",
	"com/twilio/video/TrackPriority:LorlaRio.TrackPriority",
	"com/twilio/video/TrackSwitchOffMode:LorlaRio.TrackSwitchOffMode",
	"com/twilio/video/TwilioException:LorlaRio.TwilioException",
	"com/twilio/video/UtilKt:LorlaRio.UtilKt",
	"com/twilio/video/Video:LorlaRio.Video",
	"com/twilio/video/VideoBandwidthProfileOptions:LorlaRio.VideoBandwidthProfileOptions",
	"com/twilio/video/VideoBandwidthProfileOptions$Builder:LorlaRio.VideoBandwidthProfileOptions/Builder",
	"com/twilio/video/VideoCodec:LorlaRio.VideoCodec",
	"com/twilio/video/VideoContentPreferences:LorlaRio.VideoContentPreferences",
	"com/twilio/video/VideoContentPreferencesMode:LorlaRio.VideoContentPreferencesMode",
	"com/twilio/video/VideoDimensions:LorlaRio.VideoDimensions",
	"com/twilio/video/VideoFormat:LorlaRio.VideoFormat",
	"com/twilio/video/VideoScaleType:LorlaRio.VideoScaleType",
	"com/twilio/video/VideoTextureView:LorlaRio.VideoTextureView",
	"com/twilio/video/VideoTrack:LorlaRio.VideoTrack",
	"com/twilio/video/VideoView:LorlaRio.VideoView",
	"com/twilio/video/Vp8Codec:LorlaRio.Vp8Codec",
	"com/twilio/video/Vp9Codec:LorlaRio.Vp9Codec",
			};

			// For "com/twilio/video/AudioCodec", the table pairs the Java name with
			// "LorlaRio.AudioCodec", and that is the name Lookup resolves to a Type.
			return Lookup (package_com_lorlario_mappings, klass);
		}

		/// <summary>
		/// In this package most nested classes map to flattened names, as VideoEncoder$Settings
		/// maps to Calmemex.Webrtc.VideoEncoderSettings. StatsReport$Value instead maps to the nested
		/// Calmemex.Webrtc.StatsReport/StatsReportValue. A three-level name such as
		/// VideoFrame$TextureBuffer$Type maps to VideoFrame/TextureBufferType.
		/// </summary>
		static System.Type lookup_calmemex_webrtc_package (string klass)
		{
			// Built once on first use, like the other table. It has 21 entries, and each Java name
			// in it contains '$', so every entry describes a nested Java class.
			if (package_calmemex_webrtc_mappings == null)
				package_calmemex_webrtc_mappings = new string[]{
	"calmemex/webrtc/CameraSession$FailureType:Calmemex.Webrtc.CameraSessionFailureType",
	"calmemex/webrtc/CameraVideoCapturer$CameraStatistics:Calmemex.Webrtc.CameraVideoCapturerCameraStatistics",
	"calmemex/webrtc/EglBase$ConfigBuilder:Calmemex.Webrtc.EglBaseConfigBuilder",
	"calmemex/webrtc/NetworkChangeDetector$ConnectionType:Calmemex.Webrtc.NetworkChangeDetectorConnectionType",
	"calmemex/webrtc/NetworkChangeDetector$IPAddress:Calmemex.Webrtc.NetworkChangeDetectorIPAddress",
	"calmemex/webrtc/NetworkChangeDetector$NetworkInformation:Calmemex.Webrtc.NetworkChangeDetectorNetworkInformation",
	"calmemex/webrtc/StatsReport$Value:Calmemex.Webrtc.StatsReport/StatsReportValue",
	"calmemex/webrtc/VideoDecoder$DecodeInfo:Calmemex.Webrtc.VideoDecoderDecodeInfo",
	"calmemex/webrtc/VideoDecoder$Settings:Calmemex.Webrtc.VideoDecoderSettings",
	"calmemex/webrtc/VideoEncoder$BitrateAllocation:Calmemex.Webrtc.VideoEncoderBitrateAllocation",
	"calmemex/webrtc/VideoEncoder$Capabilities:Calmemex.Webrtc.VideoEncoderCapabilities",
	"calmemex/webrtc/VideoEncoder$CodecSpecificInfo:Calmemex.Webrtc.VideoEncoderCodecSpecificInfo",
	"calmemex/webrtc/VideoEncoder$CodecSpecificInfoH264:Calmemex.Webrtc.VideoEncoderCodecSpecificInfoH264",
	"calmemex/webrtc/VideoEncoder$CodecSpecificInfoVP8:Calmemex.Webrtc.VideoEncoderCodecSpecificInfoVP8",
	"calmemex/webrtc/VideoEncoder$CodecSpecificInfoVP9:Calmemex.Webrtc.VideoEncoderCodecSpecificInfoVP9",
	"calmemex/webrtc/VideoEncoder$EncodeInfo:Calmemex.Webrtc.VideoEncoderEncodeInfo",
	"calmemex/webrtc/VideoEncoder$ResolutionBitrateLimits:Calmemex.Webrtc.VideoEncoderResolutionBitrateLimits",
	"calmemex/webrtc/VideoEncoder$ScalingSettings:Calmemex.Webrtc.VideoEncoderScalingSettings",
	"calmemex/webrtc/VideoEncoder$Settings:Calmemex.Webrtc.VideoEncoderSettings",
	"calmemex/webrtc/VideoFrame$TextureBuffer$Type:Calmemex.Webrtc.VideoFrame/TextureBufferType",
	"calmemex/webrtc/VideoProcessor$FrameAdaptationParameters:Calmemex.Webrtc.VideoProcessorFrameAdaptationParameters",
			};

			// Whatever Lookup returns, including null, goes straight back to the caller of this
			// converter.
			return Lookup (package_calmemex_webrtc_mappings, klass);
		}
	}
}
