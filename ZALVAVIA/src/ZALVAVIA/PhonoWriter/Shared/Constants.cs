/*
 * Resolves the program's file-system locations from three roots: the folder of the executing
 * assembly, a per-user PhonoWriter folder under local application data, and a machine-wide
 * PhonoWriter folder under common application data. Every property is recomputed on each read and
 * nothing is cached. Because all are virtual and derived paths call the overridable ones, a
 * subclass that overrides a root moves everything built on it.
 */
using System;
using System.IO;
using System.Reflection;

namespace ZALVAVIA.PhonoWriter.Shared
{
    public class Constants
    {

        public virtual string EXECUTABLE_PATH
        {
            get
            {
                // Location of the assembly holding this code, so moving the class to another
                // assembly changes every path derived from it.
                return Assembly.GetExecutingAssembly().Location;
            }
        }

        public virtual string BINARY_PATH
        {
            get
            {
                return Path.GetDirectoryName(EXECUTABLE_PATH);
            }
        }

        public virtual string APPLICATION_PATH
        {
            get
            {
                // The application root is one level above the binaries folder, e.g. C:\App\bin
                // gives C:\App.
                // GetParent returns null at a drive root, which would throw on FullName.
                return Directory.GetParent(BINARY_PATH).FullName;
            }
            
        }

        public virtual string LOCAL_APP_PATH
        {
            get
            {
                // Per-user root; configuration, user database, license, log and custom images all
                // derive from it.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PhonoWriter");
            }
        }

        public virtual string COMMON_APP_PATH
        {
            get
            {
                // Machine-wide root; the shared database, images and icon derive from it.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PhonoWriter");
            }
        }

        public virtual string ENGINES_DIRECTORY_PATH
        {
            get
            {
                // With binaries in C:\App\bin this yields C:\App\Output.
                return Path.Combine(APPLICATION_PATH, "Output");
            }
        }

        public virtual string IMAGES_PATH
        {
            get
            {
                return Path.Combine(COMMON_APP_PATH, "Images");
            }
        }

        public virtual string IMAGES_CUSTOM_PATH
        {
            get
            {
                // Per-user counterpart of IMAGES_PATH, under LOCAL_APP_PATH instead of
                // COMMON_APP_PATH.
                return Path.Combine(LOCAL_APP_PATH, "Images");
            }
        }

        public virtual string RESOURCES_PATH
        {
            get
            {
                return APPLICATION_PATH;
            }
        }

        public virtual string CONFIGURATION_FILE
        {
            get
            {
                return Path.Combine(LOCAL_APP_PATH, "config.xml");
            }
        }

        public virtual string DATABASE_FILE
        {
            get
            {
                // Same file name as DATABASE_USER_FILE; only the root folder tells the shared and
                // per-user databases apart.
                return Path.Combine(COMMON_APP_PATH, "dictionaries.db");
            }
        }

        public virtual string DATABASE_USER_FILE
        {
            get
            {
                return Path.Combine(LOCAL_APP_PATH, "dictionaries.db");
            }
        }

        public virtual string ICON_FILE
        {
            get
            {
                // Built through IMAGES_PATH, so overriding either it or COMMON_APP_PATH relocates
                // the icon.
                return Path.Combine(IMAGES_PATH, "icon.ico");
            }
        }

        public virtual string LICENSE_FILE
        {
            get
            {
                return Path.Combine(LOCAL_APP_PATH, "license.key");
            }
        }

        public virtual string LOG_FILE
        {
            get
            {
                return Path.Combine(LOCAL_APP_PATH, "log.txt");
            }
        }
    }
}
