// Stand-in for the CielaSpike Unity Barcode plug-in (CielaSpike.Unity.Barcode): encoders keep the
// options they are given; the webcam decoder reads the one camera, whose picture holds the text of
// GAME_CAMERA_TEXT: while decoding, its Result is that text (no text: nothing decoded).
using System;
using System.Collections;
using UnityEngine;

namespace CielaSpike.Unity.Barcode
{
	public enum BarcodeType
	{
		QR_CODE,
		PDF_417
	}

	public enum QrCodeErrorCorrectionLevel
	{
		H
	}

	public class EncodeOptions
	{
		public int Margin { get; set; }
	}

	public class QrCodeEncodeOptions : EncodeOptions
	{
		public QrCodeErrorCorrectionLevel ECLevel { get; set; }
	}

	public interface IBarcodeEncoder
	{
		EncodeOptions Options { get; }
	}

	sealed class Encoder : IBarcodeEncoder
	{
		public EncodeOptions Options { get; private set; }

		internal Encoder(EncodeOptions options)
		{
			Options = options;
		}
	}

	public static class Barcode
	{
		public static IBarcodeEncoder GetEncoder(BarcodeType type, EncodeOptions options = null)
		{
			return new Encoder(options ?? new EncodeOptions());
		}
	}

	public struct DecodeResult
	{
		public bool Success { get; private set; }

		public string Text { get; private set; }

		internal DecodeResult(string text)
		{
			Success = !string.IsNullOrEmpty(text);
			Text = text;
		}
	}

	public class WebCamDecoder : MonoBehaviour
	{
		bool decoding;

		public DecodeResult Result { get; private set; }

		/// <summary>Starts decoding the camera's picture once the camera plays.</summary>
		public IEnumerator StartDecoding(WebCamTexture webCamTexture)
		{
			while (!webCamTexture.isPlaying)
			{
				yield return null;
			}
			decoding = true;
		}

		public void StopDecoding()
		{
			decoding = false;
			Result = new DecodeResult();
		}

		void Update()
		{
			if (decoding)
			{
				Result = new DecodeResult(Environment.GetEnvironmentVariable("GAME_CAMERA_TEXT"));
			}
		}
	}
}
