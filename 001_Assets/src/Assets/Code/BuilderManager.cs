/*
 * Holds a job list and, on construction, publishes itself through the static inst field.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO.Compression;
using Ionic.Zip;
using Assets.Code.Jobs;

namespace Assets.Code
{
    class BuilderManager
    {
        List<Job> jobs;

        public static BuilderManager inst;
        public BuilderManager()
        {
            BuilderManager.inst = this;
        }
    }
}
