using System;

namespace ExifLibrary
{
	/// <summary>
	/// Specifies the GPS latitude reference.
	/// </summary>
	public enum GPSLatitudeRef : byte
	{
		/// <summary>
		/// North latitude
		/// </summary>
		North = 78,
		/// <summary>
		/// South latitude
		/// </summary>
		South = 83
	};

	/// <summary>
	/// Specifies the GPS longitude reference.
	/// </summary>
	public enum GPSLongitudeRef : byte
	{
		/// <summary>
		/// East longitude
		/// </summary>
		East = 69,
		/// <summary>
		/// West longitude
		/// </summary>
		West = 87
	};

	/// <summary>
	/// Specifies the GPS altitude reference.
	/// </summary>
	public enum GPSAltitudeRef : byte
	{
		/// <summary>
		/// Above sea level
		/// </summary>
		AboveSeaLevel = 0,
		/// <summary>
		/// Below sea level
		/// </summary>
		BelowSeaLevel = 1
	};

	/// <summary>
	/// Specifies the GPS status.
	/// </summary>
	public enum GPSStatus : byte
	{
		/// <summary>
		/// Measurement in progress
		/// </summary>
		MeasurementInProgress = 65,
		/// <summary>
		/// Measurement Interoperability
		/// </summary>
		MeasurementInteroperability = 86
	};

	/// <summary>
	/// Specifies the GPS measurement mode.
	/// </summary>
	public enum GPSMeasureMode : byte
	{
		/// <summary>
		/// Two-dimensional measurement
		/// </summary>
		TwoDimensional = 50,
		/// <summary>
		/// Three-dimensional measurement
		/// </summary>
		ThreeDimensional = 51
	};

	/// <summary>
	/// Specifies the GPS speed reference.
	/// </summary>
	public enum GPSSpeedRef : byte
	{
		/// <summary>
		/// Kilometers per hour
		/// </summary>
		KilometersPerHour = 75,
		/// <summary>
		/// Miles per hour
		/// </summary>
		MilesPerHour = 77,
		/// <summary>
		/// Knots
		/// </summary>
		Knots = 78
	};

	/// <summary>
	/// Specifies the GPS direction reference.
	/// </summary>
	public enum GPSDirectionRef : byte
	{
		/// <summary>
		/// True direction
		/// </summary>
		TrueDirection = 84,
		/// <summary>
		/// Magnetic direction
		/// </summary>
		MagneticDirection = 77
	};

	/// <summary>
	/// Specifies the GPS distance reference.
	/// </summary>
	public enum GPSDistanceRef : byte
	{
		/// <summary>
		/// Kilometers
		/// </summary>
		Kilometers = 75,
		/// <summary>
		/// Milles
		/// </summary>
		Miles = 77,
		/// <summary>
		/// Knots
		/// </summary>
		Knots = 78
	};

	/// <summary>
	/// Specifies the GPS measurement differential.
	/// </summary>
	public enum GPSDifferential : ushort
	{
		/// <summary>
		/// Measurement Without Differential Correction
		/// </summary>
		MeasurementWithoutDifferentialCorrection = 0,
		/// <summary>
		/// Differential Correction Applied
		/// </summary>
		DifferentialCorrectionApplied = 1
	};

	/// <summary>
	/// Specifies the compression scheme used for the image data.
	/// </summary>
	public enum Compression : ushort
	{
		/// <summary>
		/// Uncompressed (thumbnail only)
		/// </summary>
		Uncompressed = 1,
		/// <summary>
		/// JPEG compression (thumbnail only)
		/// </summary>
		JPEGCompression = 6
	}

	/// <summary>
	/// Specifies the pixel composition used in the image data.
	/// </summary>
	public enum PhotometricInterpretation : ushort
	{
		/// <summary>
		/// RGB image data.
		/// </summary>
		RGB = 2,
		/// <summary>
		/// YCbCr image data.
		/// </summary>
		YCbCr = 6
	}

	/// <summary>
	/// Specifies the storage configuration of the image data planes.
	/// </summary>
	public enum PlanarConfiguration : ushort
	{
		/// <summary>
		/// Chunky format.
		/// </summary>
		ChunkyFormat = 1,
		/// <summary>
		/// Planar format.
		/// </summary>
		PlanarFormat = 2
	}

	/// <summary>
	/// Specifies the configuration of YCbCr data.
	/// </summary>
	public enum YCbCrPositioning : ushort
	{
		/// <summary>
		/// Centered subsampling.
		/// </summary>
		Centered = 1,
		/// <summary>
		/// Co-sited subsampling.
		/// </summary>
		CoSited = 2
	}
	
	/// <summary>
	/// Specifies an image orientation.
	/// </summary>
	public enum Orientation : ushort
	{
		/// <summary>
		/// Top left
		/// </summary>
		Normal = 1,
		/// <summary>
		/// Top right
		/// </summary>
		MirroredVertically = 2,
		/// <summary>
		/// Bottom right
		/// </summary>
		Rotated180 = 3,
		/// <summary>
		/// Bottom left
		/// </summary>
		MirroredHorizontally = 4,
		/// <summary>
		/// Left side, top
		/// </summary>
		RotatedLeftAndMirroredVertically = 5,
		/// <summary>
		/// Right side, top
		/// </summary>
		RotatedRight = 6,
		/// <summary>
		/// Right side, bottom
		/// </summary>
		RotatedLeft = 7,
		/// <summary>
		/// Left side, bottom
		/// </summary>
		RotatedRightAndMirroredVertically = 8
	}

	/// <summary>
	/// Specifies the unit of measure used to express the horizontal resolution.
	/// </summary>
	public enum ResolutionUnit : ushort
	{
		/// <summary>
		/// Inch.
		/// </summary>
		Inches = 2,
		/// <summary>
		/// Centimeter.
		/// </summary>
		Centimeters = 3
	}
	
	/// <summary>
	/// Specifies the custom rendered image processing method.
	/// </summary>
	public enum CustomRendered : ushort
	{
		/// <summary>
		/// Normal process.
		/// </summary>
		NormalProcess = 0,
		/// <summary>
		/// Custom process.
		/// </summary>
		CustomProcess = 1
	};
	
	/// <summary>
	/// Specifies the exposure mode.
	/// </summary>
	public enum ExposureMode : ushort
	{
		/// <summary>
		/// Auto exposure.
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Manual exposure.
		/// </summary>
		Manual = 1,
		/// <summary>
		/// Auto bracket.
		/// </summary>
		AutoBracket = 2
	};
	
	/// <summary>
	/// Specifies the exposure program used by the camera.
	/// </summary>
	public enum ExposureProgram : ushort
	{
		/// <summary>
		/// Not defined
		/// </summary>
		NotDefined = 0,
		/// <summary>
		/// Manual
		/// </summary>
		Manual = 1,
		/// <summary>
		/// Normal program
		/// </summary>
		Normal = 2,
		/// <summary>
		/// Aperture priority
		/// </summary>
		AperturePriority = 3,
		/// <summary>
		/// Shutter priority
		/// </summary>
		ShutterPriority = 4,
		/// <summary>
		/// Creative program (biased toward depth of field)
		/// </summary>
		Creative = 5,
		/// <summary>
		/// Action program (biased toward fast shutter speed)
		/// </summary>
		Action = 6,
		/// <summary>
		/// Portrait mode (for closeup photos with the background out of focus)
		/// </summary>
		Portrait = 7,
		/// <summary>
		/// Landscape mode (for landscape photos with the background in focus)
		/// </summary>
		Landscape = 8
	};
	
	/// <summary>
	/// Specifies the light source.
	/// </summary>
	public enum LightSource : ushort
	{
		/// <summary>
		/// Unknown light source.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Daylight.
		/// </summary>
		Daylight = 1,
		/// <summary>
		/// Fluorescent light.
		/// </summary>
		Fluorescent = 2,
		/// <summary>
		/// Tungsten incandescent light.
		/// </summary>
		Tungsten = 3,
		/// <summary>
		/// Flash.
		/// </summary>
		Flash = 4,
		/// <summary>
		/// Fine weather.
		/// </summary>
		FineWeather = 9,
		/// <summary>
		/// Cloudy weather.
		/// </summary>
		CloudyWeather = 10,
		/// <summary>
		/// Shade.
		/// </summary>
		Shade = 11,
		/// <summary>
		/// Daylight fluorescent.
		/// </summary>
		DaylightFluorescent = 12,
		/// <summary>
		/// Day white fluorescent.
		/// </summary>
		DayWhiteFluorescent = 13,
		/// <summary>
		/// Cool white fluorescent.
		/// </summary>
		CoolWhiteFluorescent = 14,
		/// <summary>
		/// White fluorescent.
		/// </summary>
		WhiteFluorescent = 15,
		/// <summary>
		/// Standard light A.
		/// </summary>
		StandardLightA = 17,
		/// <summary>
		/// Standard light B.
		/// </summary>
		StandardLightB = 18,
		/// <summary>
		/// Standard light C.
		/// </summary>
		StandardLightC = 19,
		/// <summary>
		/// D55.
		/// </summary>
		D55 = 20,
		/// <summary>
		/// D65.
		/// </summary>
		D65 = 21,
		/// <summary>
		/// D75.
		/// </summary>
		D75 = 22,
		/// <summary>
		/// D50.
		/// </summary>
		D50 = 23,
		/// <summary>
		/// ISO studio tungsten.
		/// </summary>
		ISOStudioTungsten = 24,
		/// <summary>
		/// Other light source.
		/// </summary>
		OtherLightSource = 255
	}
	
	/// <summary>
	/// Specified the flash status.
	/// </summary>
	[Flags]
	public enum Flash : ushort
	{
		/// <summary>
		/// Flash did not fire.
		/// </summary>
		FlashDidNotFire					= 0x0000,
		/// <summary>
		/// Strobe return light not detected.
		/// </summary>
		StrobeReturnLightNotDetected	= 0x0004,
		/// <summary>
		/// Strobe return light detected.
		/// </summary>
		StrobeReturnLightDetected		= 0x0006,
		/// <summary>
		/// Flash fired.
		/// </summary>
		FlashFired						= 0x0001,
		/// <summary>
		/// Compulsory flash mode.
		/// </summary>
		CompulsoryFlashMode				= 0x0008,
		/// <summary>
		/// Auto mode.
		/// </summary>
		AutoMode						= 0x0010,
		/// <summary>
		/// No flash function.
		/// </summary>
		NoFlashFunction					= 0x0020,
		/// <summary>
		/// Red-eye reduction mode.
		/// </summary>
		RedEyeReductionMode				= 0x0040
	}
	
	/// <summary>
	/// Specifies the metering mode.
	/// </summary>
	public enum MeteringMode : ushort
	{
		/// <summary>
		/// Unknown Metering Mode.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Average Metering Mode.
		/// </summary>
		Average = 1,
		/// <summary>
		/// Center Weighted Average Metering Mode.
		/// </summary>
		CenterWeightedAverage = 2,
		/// <summary>
		/// Spot Metering Mode.
		/// </summary>
		Spot = 3,
		/// <summary>
		/// Multi-Spot Metering Mode.
		/// </summary>
		MultiSpot = 4,
		/// <summary>
		/// Pattern Metering Mode.
		/// </summary>
		Pattern = 5,
		/// <summary>
		/// Partial Metering Mode.
		/// </summary>
		Partial = 6,
		/// <summary>
		/// Other Metering Mode.
		/// </summary>
		Other = 255
	}
	
	/// <summary>
	/// Specifies the color space information tag value.
	/// </summary>
	public enum ColorSpace : ushort
	{
		/// <summary>
		/// sRGB.
		/// </summary>
		sRGB = 1,
		/// <summary>
		/// Uncalibrated.
		/// </summary>
		Uncalibrated = 0xFFFF
	}
	
	/// <summary>
	/// Specifies the sensing mothod.
	/// </summary>
	public enum SensingMethod : ushort
	{
		/// <summary>
		/// Not defined.
		/// </summary>
		NotDefined = 1,
		/// <summary>
		/// One-chip color area sensor.
		/// </summary>
		OneChipColorAreaSensor = 2,
		/// <summary>
		/// Two-chip color area sensor.
		/// </summary>
		TwoChipColorAreaSensor = 3,
		/// <summary>
		/// Three-chip color area sensor.
		/// </summary>
		ThreeChipColorAreaSensor = 4,
		/// <summary>
		/// Color sequential area sensor.
		/// </summary>
		ColorSequentialAreaSensor = 5,
		/// <summary>
		/// Trilinear sensor.
		/// </summary>
		TriLinearSensor = 7,
		/// <summary>
		/// Color sequential linear sensor.
		/// </summary>
		ColorSequentialLinearSensor = 8
	}
	
	/// <summary>
	/// Specifies the scene capture type.
	/// </summary>
    public enum SceneCaptureType : ushort
    {
        /// <summary>
        /// Standard.
        /// </summary>
        Standard = 0,
        /// <summary>
        /// Landscape.
        /// </summary>
        Landscape = 1,
        /// <summary>
        /// Portrait.
        /// </summary>
        Portrait = 2,
        /// <summary>
        /// Night scene.
        /// </summary>
        NightScene = 3
    }
    
    /// <summary>
	/// Specifes the gain control.
	/// </summary>
	public enum GainControl : ushort
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		/// <summary>
		/// Low gain up
		/// </summary>
		LowGainUp = 1,
		/// <summary>
		/// High gain up
		/// </summary>
		HighGainUp = 2,
		/// <summary>
		/// Low gain down
		/// </summary>
		LowGainDown = 3,
		/// <summary>
		/// High gain down
		/// </summary>
		HighGainDown = 4
	}
	
	/// <summary>
	/// Specifies the white balance.
	/// </summary>
	public enum WhiteBalance : ushort
	{
		/// <summary>
		/// Auto
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Manual
		/// </summary>
		Manual = 1
	}

	/// <summary>
	/// Specifies the saturation level.
	/// </summary>
	public enum Saturation : ushort
	{
		/// <summary>
		/// Normal
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Low
		/// </summary>
		Low = 1,
		/// <summary>
		/// High
		/// </summary>
		High = 2
	}

	/// <summary>
	/// Specifies the level of contrast.
	/// </summary>
	public enum Contrast : ushort
	{
		/// <summary>
		/// Normal
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Soft
		/// </summary>
		Soft = 1,
		/// <summary>
		/// Hard
		/// </summary>
		Hard = 2
	}

	/// <summary>
	/// Specifies the level of sharpness.
	/// </summary>
	public enum Sharpness : ushort
	{
		/// <summary>
		/// Normal
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Soft
		/// </summary>
		Soft = 1,
		/// <summary>
		/// Hard
		/// </summary>
		Hard = 2
	}

	/// <summary>
	/// Specifies the distance to the subject.
	/// </summary>
	public enum SubjectDistanceRange : ushort
	{
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Macro
		/// </summary>
		Macro = 1,
		/// <summary>
		/// Close view
		/// </summary>
		CloseView = 2,
		/// <summary>
		/// Distant view
		/// </summary>
		DistantView = 3
	}

	/// <summary>
	/// Specifies the type of scene relative to taken picture.
	/// </summary>
	public enum SceneType : byte
	{
		/// <summary>
		/// A directly photographed image
		/// </summary>
		DirectlyPhotographedImage = 1
	}

	/// <summary>
	/// Specifies the source of file.
	/// </summary>
	public enum FileSource : byte
	{
		/// <summary>
		/// DSC
		/// </summary>
		DSC = 3
	}
	
	/// <summary>
	/// Specifies the IFD to which a tag belongs.
	/// </summary>
	public enum IFD
	{
		/// <summary>
		/// Unknown is zero, so default(IFD) and an unset IFD field read as Unknown.
		/// </summary>
		Unknown     = 0,
		/// <summary>
		/// IFD has no declared base type, so it is int, unlike the byte and ushort enums above.
		/// 600000 would not fit in a ushort, whose maximum is 65535. In EXIF the zeroth IFD
		/// describes the main image.
		/// </summary>
		Zeroth  	= 100000,
		/// <summary>
		/// In EXIF this IFD and the GPS IFD are reached through pointers in the zeroth IFD.
		/// </summary>
		EXIF		= 200000,
		GPS			= 300000,
		/// <summary>
		/// The interoperability IFD is reached from the EXIF IFD.
		/// </summary>
		Interop		= 400000,
		/// <summary>
		/// In EXIF the first IFD follows the zeroth and describes the thumbnail, which the
		/// Compression values refer to.
		/// </summary>
		First 		= 500000,
		/// <summary>
		/// Maker note data is laid out differently by each camera maker.
		/// </summary>
		MakerNote	= 600000
	}
}
