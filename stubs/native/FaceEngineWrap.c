/* Stand-in for the maker's FaceEngineWrap.dll, the face engine (013 FaceEngineInterface, the photo
   manager's face detection, loaded as ..\..\External\FaceModules\FaceEngineWrap.dll: mapped in
   Kies.Plugin.PhotoManager.dll.config). The engine finds no face in any picture: no face, no feature
   vector (length 0, none at any index), a score of 0; starting and stopping the engine succeed. */
#include <stdint.h>

int Face_InitFaceEngine(void) { return 0; }
int Face_DelnitFaceEngine(void) { return 0; }
int Face_GetFtsExVecLength(void) { return 0; }

int Face_GetDetectFaceEye4D(const uint8_t *pY, int width, int height, int bIncludingEye, void *faceRc, void *eyeRc, int *validFace)
{
    return 0;
}

const int *Face_FtsExGetFeatureVector(const uint8_t *pY, int width, int height, int nFaceIndex) { return 0; }
int64_t Face_FtsExCompareFeatureVector(const int *enroll, const int *test) { return 0; }
