/*
 * Wraps one COM media-sharing manager object behind IMediaShareManager, turning COM out-parameters
 * into return values and COM objects into the program's own wrapper types. Hosts and jobs are
 * reached by index after their counts are read, and each wrapper is built around the COM object
 * the manager hands back. Initialize, CreatePropertyBag, GetHost and both Publish overloads pass
 * exceptions on to the caller. The other methods swallow them and fall back to zero, false or a
 * wrapper around whatever the out-parameter held.
 */
using System;
using MediaShareComLib;
using RenvoLix.Utilities;

namespace RenvoLix.Model.MediaShareAdapter
{
    class MediaShareManagerImpl : IMediaShareManager
    {
        /// <summary>
        /// Created once in the constructor and shared by every method; no method replaces it.
        /// </summary>
        private MediaShareComLib.ManagersClassClass _mediaShareManager;

        public MediaShareManagerImpl()
        {
            _mediaShareManager = new ManagersClassClass();
        }

        #region IMediaShareManager 成员
        public void Initialize(string docPath)
        {
            try
            {
                _mediaShareManager.Initialize(docPath);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public Properties CreatePropertyBag()
        {
            try
            {
                return new Properties(_mediaShareManager.CreatePropertyBag());
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public int GetHostCount()
        {
            // If the COM call throws, count keeps this starting value, so callers see 0 hosts
            // rather than an exception.
            int count = 0;

            try
            {
                _mediaShareManager.GetHostCount(out count);
            }
            catch (Exception)
            {
            }

            return count;
        }

        /// <summary>
        /// Fetches the COM host at index and chooses a wrapper class by the host's unique ID,
        /// compared after lowering its case so IDs that differ only in case still match.
        /// </summary>
        public IHost GetHost(int index)
        {
            HostClass host = null;
            try
            {
                _mediaShareManager.GetHost(index, out host);
                string handlerUniqueID;
                ((MediaShareComLib.IHost)host).GetUniqueID(out handlerUniqueID);

                handlerUniqueID = handlerUniqueID.ToLower();
                // The TUD build accepts only its own host ID, and the other build only the four
                // below. An ID valid in one build therefore falls through to the
                // NotSupportedException in the other.
                if (UtilityFunctions.IsTUDBuild())
                {
                    if (handlerUniqueID.Equals("allanor")) {
                        return new AllaNor(host);
                    }
                
                }else{
                    if (handlerUniqueID.Equals("youtube"))
                    {
                        return new YouTube(host);
                    }
                    if (handlerUniqueID.Equals("gofish"))
                    {
                        return new GoFish(host);
                    }
                    if (handlerUniqueID.Equals("bluelight"))
                    {
                        return new Microsoft(host);
                    }
                    if (handlerUniqueID.Equals("yousendit"))
                    {
                        return new YouSendIt(host);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

           
            throw new NotSupportedException("not recognised plug-in");
           
        }

        public IMedia CreateMedia(string metadata)
        {
            MediaClass media = null;

            try
            {
                // The COM object is created with empty metadata; the caller's XML is applied
                // afterwards through the wrapper's FromXml, and only when it is non-empty.
                _mediaShareManager.CreateMedia(out media, "");
            }
            catch (Exception)
            {
            }

            IMedia result = new MediaImpl(media);
            if (!String.IsNullOrEmpty(metadata))
            {
                result.FromXml(metadata);
            }
            return result;
        }

        public void Publish(IMedia media, IAccount account, string appID)
        {
            try
            {
                _mediaShareManager.Publish(media.Self(), account.Self(), appID);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void Publish(IMedia media, IAccount account, string appID, string inYsiRecipients, string inYsiSubject, string inYsiMessage)
        {
            try
            {
                // This overload goes to the manager's recipient-based publish, carrying the
                // recipient list, subject and message text along with the media and account.
                _mediaShareManager.PublishToYsi(media.Self(), account.Self(), appID, inYsiRecipients, inYsiSubject, inYsiMessage);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public int GetJobCount()
        {
            int count = 0;
            try
            {
                _mediaShareManager.GetJobCount(out count);
            }
            catch (Exception)
            {
            }
            
            return count;
        }

        public IJob GetJob(int index)
        {
            JobClass job = null;
            try
            {
                _mediaShareManager.GetJob(index, out job);
            }
            catch (Exception)
            {
            }

            // If GetJob throws, job stays null and JobImpl is still constructed around it.
            return new JobImpl(job);

        }

        public void DeleteJob(int index)
        {
            try
            {
                _mediaShareManager.DeleteJob(index);
            }
            catch (Exception)
            {
            }
        }


        public void RegisterListener(MediaShareComLib.IJobsListener listener, out int cookie)
        {
            // The cookie starts at 0 and stays 0 if registration throws; the value returned is the
            // one UnRegisterListener takes.
            cookie = 0;

            try
            {
                _mediaShareManager.RegistListener(listener, out cookie);
            }
            catch (Exception)
            {
            }
        }

        public void UnRegisterListener(int cookie)
        {
            try
            {
                _mediaShareManager.UnRegistListener(cookie);
            }
            catch (Exception)
            {
            }
        }

        public void EnableLogging()
        {
            try
            {
                _mediaShareManager.EnableLogging();
            }
            catch (Exception)
            {
            }
        }

        public void DisableLogging()
        {
            try
            {
                _mediaShareManager.DisableLogging();
            }
            catch (Exception)
            {
            }
        }

        public bool IsLoggingEnable()
        {
            int enabled = 0;
            try
            {
                _mediaShareManager.IsLoggingEnabled(out enabled);
            }
            catch (Exception)
            {
            }
            
            // The COM call reports the flag as an int: only exactly 1 counts as enabled, and a
            // failed call leaves 0, giving false.
            return 1 == enabled;
        }
        #endregion
    }
}
