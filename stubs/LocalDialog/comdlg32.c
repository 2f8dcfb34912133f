/* Stand-in for Windows' comdlg32 and user32 (the file dialogs LocalDialog calls; no window system
 * here): GetOpenFileName and GetSaveFileName answer at once with the path the environment variable
 * DALRENO_DIALOG_FILE names, as if the learner had picked it; unset or empty, as if the dialog was
 * cancelled. Mono maps the DLL names to this library through DalreNo.dll.config. */
#include <stdlib.h>
#include <string.h>

/* OpenFileName of LocalDialog.cs, laid out as Mono marshals it (strings as UTF-8 char*). */
typedef struct
{
    int structSize;
    void *dlgOwner;
    void *instance;
    char *filter;
    char *customFilter;
    int maxCustFilter;
    int filterIndex;
    char *file;
    int maxFile;
    char *fileTitle;
    int maxFileTitle;
    char *initialDir;
    char *title;
    int flags;
    short fileOffset;
    short fileExtension;
    char *defExt;
    void *custData;
    void *hook;
    char *templateName;
    void *reservedPtr;
    int reservedInt;
    int flagsEx;
} OpenFileName;

static int Answer(OpenFileName *ofn)
{
    const char *path = getenv("DALRENO_DIALOG_FILE");
    if (path == NULL || path[0] == '\0' || ofn->file == NULL || (int)strlen(path) >= ofn->maxFile)
    {
        return 0;
    }
    strcpy(ofn->file, path);
    const char *name = strrchr(path, '/');
    name = name != NULL ? name + 1 : path;
    if (ofn->fileTitle != NULL && (int)strlen(name) < ofn->maxFileTitle)
    {
        strcpy(ofn->fileTitle, name);
    }
    ofn->fileOffset = (short)(name - path);
    return 1;
}

int GetOpenFileName(OpenFileName *ofn)
{
    return Answer(ofn);
}

int GetSaveFileName(OpenFileName *ofn)
{
    return Answer(ofn);
}

void *GetForegroundWindow(void)
{
    return NULL;
}
