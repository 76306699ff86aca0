/*
 * AviWriter.c - a stand-in for the native AviWriter.dll, written for this project so the AVI
 * export works under Mono. It provides only the three functions that AVIWrap.cs imports
 * (CreateAvi, AddFrame, ShutdownAvi) and writes an uncompressed AVI file: one video stream of
 * 24-bit bottom-up BGR frames, no audio. Under Mono, Bitmap.GetHbitmap() hands over a libgdiplus
 * bitmap, so the frames are read through libgdiplus's flat API.
 *
 * File layout (sizes and frame counts are filled in by ShutdownAvi):
 *	RIFF 'AVI '
 *		LIST 'hdrl'
 *			'avih'
 *			LIST 'strl'
 *				'strh'
 *				'strf' (BITMAPINFOHEADER)
 *		LIST 'movi'
 *			'00db' (one a frame)
 *		'idx1'
 */
#include <stdio.h>
#include <stdlib.h>

/* The few libgdiplus declarations needed here (its headers are not installed). */
typedef struct
{
	int X, Y, Width, Height;
} GpRect;

typedef struct
{
	unsigned int Width, Height;
	int Stride;
	int PixelFormat;
	void *Scan0;
	unsigned long Reserved;
	/* libgdiplus keeps its own fields after the GDI+ ones and fills them in on LockBits
	   (its BitmapData is 88 bytes on 64-bit), so leave room for them. */
	void *arrayPrivate[ 8 ];
} BitmapData;

#define ImageLockModeRead 1
#define PixelFormat24bppRGB 0x21808

int GdipGetImageWidth( void *pImage, unsigned int *pWidth );
int GdipGetImageHeight( void *pImage, unsigned int *pHeight );
int GdipBitmapLockBits( void *pBitmap, const GpRect *pRect, unsigned int nFlags, int nFormat, BitmapData *pData );
int GdipBitmapUnlockBits( void *pBitmap, BitmapData *pData );

/* Bytes from the start of the file to the first chunk inside LIST 'movi'. */
#define HEADER_SIZE 224

typedef struct
{
	FILE *pFile;
	int nFrameRate;
	int nWidth;
	int nHeight;
	unsigned int nFrameSize;
	unsigned int nFrames;
} AviFile;

static void WriteDword( FILE *pFile, unsigned int nValue )
{
	fputc( nValue & 0xFF, pFile );
	fputc( ( nValue >> 8 ) & 0xFF, pFile );
	fputc( ( nValue >> 16 ) & 0xFF, pFile );
	fputc( ( nValue >> 24 ) & 0xFF, pFile );
}

static void WriteWord( FILE *pFile, unsigned int nValue )
{
	fputc( nValue & 0xFF, pFile );
	fputc( ( nValue >> 8 ) & 0xFF, pFile );
}

static void WriteChunkHeader( FILE *pFile, const char *sFourCC, unsigned int nSize )
{
	fwrite( sFourCC, 1, 4, pFile );
	WriteDword( pFile, nSize );
}

/* Writes everything up to the first frame, using the frame count written so far. */
static void WriteHeaders( AviFile *pAvi )
{
	FILE *pFile = pAvi->pFile;
	unsigned int nMoviSize = 4 + pAvi->nFrames * ( 8 + pAvi->nFrameSize );
	unsigned int nIndexSize = 16 * pAvi->nFrames;

	WriteChunkHeader( pFile, "RIFF", HEADER_SIZE - 8 + nMoviSize - 4 + 8 + nIndexSize );
	fwrite( "AVI ", 1, 4, pFile );
	WriteChunkHeader( pFile, "LIST", 192 );
	fwrite( "hdrl", 1, 4, pFile );

	WriteChunkHeader( pFile, "avih", 56 );
	WriteDword( pFile, 1000000000u / pAvi->nFrameRate );	/* microseconds a frame */
	WriteDword( pFile, (unsigned int)( (unsigned long long)pAvi->nFrameSize * pAvi->nFrameRate / 1000 ) );
	WriteDword( pFile, 0 );			/* padding granularity */
	WriteDword( pFile, 0x10 );		/* AVIF_HASINDEX */
	WriteDword( pFile, pAvi->nFrames );
	WriteDword( pFile, 0 );			/* initial frames */
	WriteDword( pFile, 1 );			/* streams */
	WriteDword( pFile, pAvi->nFrameSize );
	WriteDword( pFile, pAvi->nWidth );
	WriteDword( pFile, pAvi->nHeight );
	WriteDword( pFile, 0 );
	WriteDword( pFile, 0 );
	WriteDword( pFile, 0 );
	WriteDword( pFile, 0 );

	WriteChunkHeader( pFile, "LIST", 116 );
	fwrite( "strl", 1, 4, pFile );

	WriteChunkHeader( pFile, "strh", 56 );
	fwrite( "vids", 1, 4, pFile );
	WriteDword( pFile, 0 );			/* handler: uncompressed */
	WriteDword( pFile, 0 );			/* flags */
	WriteWord( pFile, 0 );			/* priority */
	WriteWord( pFile, 0 );			/* language */
	WriteDword( pFile, 0 );			/* initial frames */
	WriteDword( pFile, 1000 );		/* scale: the rate is in thousandths of a frame a second */
	WriteDword( pFile, pAvi->nFrameRate );
	WriteDword( pFile, 0 );			/* start */
	WriteDword( pFile, pAvi->nFrames );
	WriteDword( pFile, pAvi->nFrameSize );
	WriteDword( pFile, 0xFFFFFFFFu );	/* quality: default */
	WriteDword( pFile, 0 );			/* sample size */
	WriteWord( pFile, 0 );			/* frame rectangle */
	WriteWord( pFile, 0 );
	WriteWord( pFile, pAvi->nWidth );
	WriteWord( pFile, pAvi->nHeight );

	WriteChunkHeader( pFile, "strf", 40 );
	WriteDword( pFile, 40 );		/* BITMAPINFOHEADER size */
	WriteDword( pFile, pAvi->nWidth );
	WriteDword( pFile, pAvi->nHeight );	/* positive: rows run bottom-up */
	WriteWord( pFile, 1 );			/* planes */
	WriteWord( pFile, 24 );			/* bits a pixel */
	WriteDword( pFile, 0 );			/* BI_RGB */
	WriteDword( pFile, pAvi->nFrameSize );
	WriteDword( pFile, 0 );
	WriteDword( pFile, 0 );
	WriteDword( pFile, 0 );
	WriteDword( pFile, 0 );

	WriteChunkHeader( pFile, "LIST", nMoviSize );
	fwrite( "movi", 1, 4, pFile );
}

void *CreateAvi( int nFrameRate, const char *sFile, void *pWaveFormat, void *pBitmap )
{
	AviFile *pAvi;
	unsigned int nWidth, nHeight;
	FILE *pFile = fopen( sFile, "wb" );

	if ( NULL == pFile )
	{
		return NULL;
	}
	GdipGetImageWidth( pBitmap, &nWidth );
	GdipGetImageHeight( pBitmap, &nHeight );

	pAvi = calloc( 1, sizeof( AviFile ) );
	pAvi->pFile = pFile;
	pAvi->nFrameRate = nFrameRate;
	pAvi->nWidth = nWidth;
	pAvi->nHeight = nHeight;
	/* DIB rows are padded to 4 bytes, so the frame size is always even and needs no chunk padding. */
	pAvi->nFrameSize = ( ( nWidth * 3 + 3 ) & ~3u ) * nHeight;
	WriteHeaders( pAvi );
	return pAvi;
}

int AddFrame( void *pHandle, void *pBitmap )
{
	AviFile *pAvi = pHandle;
	GpRect zRect = { 0, 0, pAvi->nWidth, pAvi->nHeight };
	BitmapData zData;
	int nRowSize = pAvi->nWidth * 3;
	int nPadding = ( 4 - nRowSize % 4 ) % 4;
	int nY;

	/* libgdiplus converts to 24bppRGB, whose bytes are already in DIB order (blue, green, red). */
	if ( 0 != GdipBitmapLockBits( pBitmap, &zRect, ImageLockModeRead, PixelFormat24bppRGB, &zData ) )
	{
		return 0;
	}
	WriteChunkHeader( pAvi->pFile, "00db", pAvi->nFrameSize );
	for ( nY = pAvi->nHeight - 1; nY >= 0; nY-- )
	{
		fwrite( (unsigned char *)zData.Scan0 + nY * zData.Stride, 1, nRowSize, pAvi->pFile );
		fwrite( "\0\0\0", 1, nPadding, pAvi->pFile );
	}
	GdipBitmapUnlockBits( pBitmap, &zData );
	pAvi->nFrames++;
	return 1;
}

void ShutdownAvi( void *pHandle )
{
	AviFile *pAvi = pHandle;
	unsigned int nFrame;

	/* Every frame has the same size, so the offsets (from the 'movi' FourCC) follow from the frame number. */
	WriteChunkHeader( pAvi->pFile, "idx1", 16 * pAvi->nFrames );
	for ( nFrame = 0; nFrame < pAvi->nFrames; nFrame++ )
	{
		fwrite( "00db", 1, 4, pAvi->pFile );
		WriteDword( pAvi->pFile, 0x10 );	/* AVIIF_KEYFRAME */
		WriteDword( pAvi->pFile, 4 + nFrame * ( 8 + pAvi->nFrameSize ) );
		WriteDword( pAvi->pFile, pAvi->nFrameSize );
	}
	rewind( pAvi->pFile );
	WriteHeaders( pAvi );
	fclose( pAvi->pFile );
	free( pAvi );
}
