/*
 * Pages the job manager's available or ongoing jobs across the child JobPanels, one job per panel.
 * The tab buttons pick the list and reset to page 0, and the arrow buttons wrap through pages.
 * UpdateUI also reruns every half second, so the panels follow changes in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayJobs : MonoBehaviour
{
	private JobManager jm;

	public Button nextPageButton;

	public Button prevPageButton;

	public Button availableJobsBtn;

	public Button ongoingJobsBtn;

	public bool isShowingAvailableJobs;

	private JobPanel[] jobPanels;

	private int page;

	private float elapsed;

	private float updateInterval = 0.5f;

	public List<Job> jobList
	{
		get
		{
			if (!isShowingAvailableJobs)
			{
				return jm.ongoingJobs;
			}
			return jm.availableJobs;
		}
	}

	/// <summary>
	/// Integer division plus one, so 7 jobs over 5 panels gives 2 pages.
	/// </summary>
	private int maxPages => jobList.Count / jobPanels.Length + 1;

	private void Awake()
	{
		jm = Toolbox.instance.jobManager;
		jobPanels = GetComponentsInChildren<JobPanel>();
	}

	private void Start()
	{
		nextPageButton.onClick.AddListener(NextPage);
		prevPageButton.onClick.AddListener(PreviousPage);
		availableJobsBtn.onClick.AddListener(delegate
		{
			isShowingAvailableJobs = true;
			page = 0;
			UpdateUI();
		});
		ongoingJobsBtn.onClick.AddListener(delegate
		{
			isShowingAvailableJobs = false;
			page = 0;
			UpdateUI();
		});
		UpdateUI();
	}

	private void Update()
	{
		// Unscaled time keeps the refresh running while the game's time scale is 0.
		elapsed += Time.unscaledDeltaTime;
		if (elapsed >= updateInterval)
		{
			elapsed = 0f;
			UpdateUI();
		}
	}

	private void UpdateUI()
	{
		for (int i = 0; i < jobPanels.Length; i++)
		{
			JobPanel jobPanel = jobPanels[i];
			// Panel i on page p shows job p*N+i for N panels. With 4 panels, page 1 and i 2 give
			// job 6, labelled #7; panels past the end of the list are hidden.
			int num = page * jobPanels.Length + i;
			jobPanel.indexText.text = "#" + (num + 1);
			if (num < jobList.Count)
			{
				jobPanel.DisplayJob(jobList[num]);
				jobPanel.gameObject.SetActive(value: true);
			}
			else
			{
				jobPanel.gameObject.SetActive(value: false);
			}
		}
	}

	private void NextPage()
	{
		page++;
		if (page >= maxPages)
		{
			page = 0;
		}
		UpdateUI();
	}

	private void PreviousPage()
	{
		page--;
		if (page < 0)
		{
			page = maxPages - 1;
		}
		UpdateUI();
	}
}
