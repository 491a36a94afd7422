/*
 * Stand-in for Windows Installer's msi.dll (MsiLocateComponent only), for running the updater under Mono.
 * Its component registry is a plain text file, one "{component-code} path" per line, named by the
 * MSI_COMPONENT_REGISTRY environment variable (default: $HOME/.msi-components). A missing file is an
 * empty registry.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <unistd.h>

#define INSTALLSTATE_MOREDATA (-3)
#define INSTALLSTATE_INVALIDARG (-2)
#define INSTALLSTATE_UNKNOWN (-1)
#define INSTALLSTATE_ABSENT 2
#define INSTALLSTATE_LOCAL 3

static void to_utf8(const uint16_t *w, char *out, size_t size)
{
    size_t n = 0;
    for (; w && *w && n + 1 < size; w++)
        out[n++] = *w < 0x80 ? (char)*w : '?';
    out[n] = 0;
}

int MsiLocateComponent(const uint16_t *szComponent, uint16_t *lpPathBuf, int *pcchBuf)
{
    char component[128], line[4096], file[1024];
    const char *registry = getenv("MSI_COMPONENT_REGISTRY");
    if (szComponent == NULL || (lpPathBuf != NULL && pcchBuf == NULL))
        return INSTALLSTATE_INVALIDARG;
    to_utf8(szComponent, component, sizeof component);
    if (registry == NULL || !*registry) {
        snprintf(file, sizeof file, "%s/.msi-components", getenv("HOME") ? getenv("HOME") : ".");
        registry = file;
    }
    FILE *f = fopen(registry, "r");
    if (f == NULL)
        return INSTALLSTATE_UNKNOWN;
    int state = INSTALLSTATE_UNKNOWN;
    size_t len = strlen(component);
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (strncasecmp(line, component, len) != 0 || line[len] != ' ')
            continue;
        const char *path = line + len + 1;
        int n = (int)strlen(path);
        state = access(path, F_OK) == 0 ? INSTALLSTATE_LOCAL : INSTALLSTATE_ABSENT;
        if (lpPathBuf != NULL) {
            if (n >= *pcchBuf) {
                state = INSTALLSTATE_MOREDATA;
            } else {
                for (int i = 0; i <= n; i++)
                    lpPathBuf[i] = (unsigned char)path[i];
            }
        }
        if (pcchBuf != NULL)
            *pcchBuf = n;
        break;
    }
    fclose(f);
    return state;
}
