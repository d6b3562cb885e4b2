// DICOM codec core shared by the stand-ins for DicomObjects and mDCM: the subset of the data
// dictionary (VR and keyword) for the command, meta, image and print management elements used here.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DicomCodec
{
    internal static class DicomDictionary
    {
        /// <summary>
        /// Holds only the elements listed here, far fewer than the full DICOM data dictionary. Each
        /// line is eight hex digits of group and element, then the VR and the keyword, separated by
        /// single spaces.
        /// </summary>
        const string Table = @"
00000000 UL CommandGroupLength
00000002 UI AffectedSOPClassUID
00000003 UI RequestedSOPClassUID
00000100 US CommandField
00000110 US MessageID
00000120 US MessageIDBeingRespondedTo
00000600 AE MoveDestination
00000700 US Priority
00000800 US CommandDataSetType
00000900 US Status
00000901 AT OffendingElement
00000902 LO ErrorComment
00000903 US ErrorID
00001000 UI AffectedSOPInstanceUID
00001001 UI RequestedSOPInstanceUID
00001002 US EventTypeID
00001005 AT AttributeIdentifierList
00001008 US ActionTypeID
00020000 UL FileMetaInformationGroupLength
00020001 OB FileMetaInformationVersion
00020002 UI MediaStorageSOPClassUID
00020003 UI MediaStorageSOPInstanceUID
00020010 UI TransferSyntaxUID
00020012 UI ImplementationClassUID
00020013 SH ImplementationVersionName
00020016 AE SourceApplicationEntityTitle
00080005 CS SpecificCharacterSet
00080008 CS ImageType
00080012 DA InstanceCreationDate
00080013 TM InstanceCreationTime
00080014 UI InstanceCreatorUID
00080016 UI SOPClassUID
00080018 UI SOPInstanceUID
00080020 DA StudyDate
00080021 DA SeriesDate
00080023 DA ContentDate
00080030 TM StudyTime
00080031 TM SeriesTime
00080033 TM ContentTime
00080050 SH AccessionNumber
00080060 CS Modality
00080064 CS ConversionType
00080070 LO Manufacturer
00080080 LO InstitutionName
00080090 PN ReferringPhysicianName
00081010 SH StationName
00081030 LO StudyDescription
0008103E LO SeriesDescription
00081090 LO ManufacturerModelName
00081115 SQ ReferencedSeriesSequence
00081140 SQ ReferencedImageSequence
00081150 UI ReferencedSOPClassUID
00081155 UI ReferencedSOPInstanceUID
00081160 IS ReferencedFrameNumber
00100010 PN PatientName
00100020 LO PatientID
00100030 DA PatientBirthDate
00100040 CS PatientSex
00101010 AS PatientAge
00180015 CS BodyPartExamined
00180050 DS SliceThickness
00181000 LO DeviceSerialNumber
00181020 LO SoftwareVersions
00181164 DS ImagerPixelSpacing
00181200 DA DateOfLastCalibration
00181201 TM TimeOfLastCalibration
0020000D UI StudyInstanceUID
0020000E UI SeriesInstanceUID
00200010 SH StudyID
00200011 IS SeriesNumber
00200013 IS InstanceNumber
00200020 CS PatientOrientation
00280002 US SamplesPerPixel
00280004 CS PhotometricInterpretation
00280006 US PlanarConfiguration
00280008 IS NumberOfFrames
00280010 US Rows
00280011 US Columns
00280030 DS PixelSpacing
00280034 IS PixelAspectRatio
00280100 US BitsAllocated
00280101 US BitsStored
00280102 US HighBit
00280103 US PixelRepresentation
00280106 US SmallestImagePixelValue
00280107 US LargestImagePixelValue
00281050 DS WindowCenter
00281051 DS WindowWidth
00281052 DS RescaleIntercept
00281053 DS RescaleSlope
00281054 LO RescaleType
00282110 CS LossyImageCompression
00283002 US LUTDescriptor
00283006 US LUTData
00283010 SQ VOILUTSequence
20000010 IS NumberOfCopies
2000001E SQ PrinterConfigurationSequence
20000020 CS PrintPriority
20000030 CS MediumType
20000040 CS FilmDestination
20000050 LO FilmSessionLabel
20000060 IS MemoryAllocation
20000061 IS MaximumMemoryAllocation
20000062 CS ColorImagePrintingFlag
20000063 CS CollationFlag
20000065 CS AnnotationFlag
20000067 CS ImageOverlayFlag
20000069 CS PresentationLUTFlag
2000006A CS ImageBoxPresentationLUTFlag
200000A0 US MemoryBitDepth
200000A1 US PrintingBitDepth
200000A2 SQ MediaInstalledSequence
200000A4 SQ OtherMediaAvailableSequence
200000A8 SQ SupportedImageDisplayFormatsSequence
20000500 SQ ReferencedFilmBoxSequence
20000510 SQ ReferencedStoredPrintSequence
20100010 ST ImageDisplayFormat
20100030 CS AnnotationDisplayFormatID
20100040 CS FilmOrientation
20100050 CS FilmSizeID
20100052 CS PrinterResolutionID
20100054 CS DefaultPrinterResolutionID
20100060 CS MagnificationType
20100080 CS SmoothingType
201000A6 CS DefaultMagnificationType
201000A7 CS OtherMagnificationTypesAvailable
201000A8 CS DefaultSmoothingType
201000A9 CS OtherSmoothingTypesAvailable
20100100 CS BorderDensity
20100110 CS EmptyImageDensity
20100120 US MinDensity
20100130 US MaxDensity
20100140 CS Trim
20100150 ST ConfigurationInformation
20100152 LT ConfigurationInformationDescription
20100154 IS MaximumCollatedFilms
2010015E US Illumination
20100160 US ReflectedAmbientLight
20100376 DS PrinterPixelSpacing
20100500 SQ ReferencedFilmSessionSequence
20100510 SQ ReferencedImageBoxSequence
20100520 SQ ReferencedBasicAnnotationBoxSequence
20200010 US ImageBoxPosition
20200020 CS Polarity
20200030 DS RequestedImageSize
20200040 CS RequestedDecimateCropBehavior
20200050 CS RequestedResolutionID
202000A0 CS RequestedImageSizeFlag
202000A2 CS DecimateCropResult
20200110 SQ BasicGrayscaleImageSequence
20200111 SQ BasicColorImageSequence
20200130 SQ ReferencedImageOverlayBoxSequence
20200140 SQ ReferencedVOILUTBoxSequence
20300010 US AnnotationPosition
20300020 LO TextString
20500010 SQ PresentationLUTSequence
20500020 CS PresentationLUTShape
20500500 SQ ReferencedPresentationLUTSequence
21000010 SH PrintJobID
21000020 CS ExecutionStatus
21000030 CS ExecutionStatusInfo
21000040 DA CreationDate
21000050 TM CreationTime
21000070 AE Originator
21000140 AE DestinationAE
21000160 SH OwnerID
21000170 IS NumberOfFilms
21000500 SQ ReferencedPrintJobSequence
21100010 CS PrinterStatus
21100020 CS PrinterStatusInfo
21100030 LO PrinterName
21100099 SH PrintQueueID
7FE00010 OW PixelData
";

        static Dictionary<uint, string[]> map;

        static Dictionary<uint, string[]> Map
        {
            get
            {
                if (map == null)
                {
                    Dictionary<uint, string[]> m = new Dictionary<uint, string[]>();
                    foreach (string line in Table.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] f = line.Split(' ');
                        m[uint.Parse(f[0], NumberStyles.HexNumber)] = new[] { f[1], f[2] };
                    }
                    map = m;
                }
                return map;
            }
        }

        /// <summary>VR of a tag; group lengths are UL; null when the tag is not known.</summary>
        public static string VR(uint tag)
        {
            string[] v;
            if (Map.TryGetValue(tag, out v)) return v[0];
            // A standard element missing from the table gives null here, where a full dictionary
            // would know its VR. Any group length (element 0000) still gives UL, as the standard
            // defines.
            if ((tag & 0xFFFF) == 0) return "UL";
            return null;
        }

        public static string Name(uint tag)
        {
            string[] v;
            if (Map.TryGetValue(tag, out v)) return v[1];
            return (tag & 0xFFFF) == 0 ? "GroupLength" : "Unknown";
        }
    }
}
